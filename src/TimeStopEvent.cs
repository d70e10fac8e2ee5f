/*
 * A serializable timer record: an id plus an ending time split into day, hour, minute and
 * fractional second.
 */
using UnityEngine;

[System.Serializable]
public struct TimeStopEvent
{
	public int id;
	public float endingSecond;
	public int endingMinute;
	public int endingHour;
	public int endingDay;
}
