/// <summary>
/// The patient actions: the buttons of the patient window (PatientInteractionWindowManager parses
/// their names), and the type of PatientActionInterface's action items.
/// </summary>
[System.Serializable]
public enum PatientInteractionButtonType
{
	/// <summary>
	/// close is 0, so an unassigned button type reads as close.
	/// </summary>
	close,
	holdHands,
	bedRestA,
	bedRestB,
	bedRestC,
	checkPulse,
	checkRespirationRate,
	feelHands,
	talk,
	washHands
}
