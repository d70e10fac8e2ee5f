/// <summary>
/// Where the player is: at the briefing, at the patient, or at the station.
/// </summary>
public enum PlayerLocationType
{
	briefing,
	patient,
	station
}
