/// <summary>
/// A callback pair for observers that are told when a GameEvent starts and when it ends.
/// </summary>
public interface IEventObserver
{
	void EventStarted(GameEvent startedEvent);
	void EventEnded(GameEvent endedEvent);
}
