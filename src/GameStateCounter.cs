/// <summary>
/// Named counters with explicit values, so reordering members keeps their stored integers; unset is
/// 0.
/// </summary>
public enum GameStateCounter
{
	unset = 0,
	asdf = 1,
	qwert = 2,
	yxcbvy = 3,
	scenario_state = 4,
	scenario2_relativeState = 5
}
