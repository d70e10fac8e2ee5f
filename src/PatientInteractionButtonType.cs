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
