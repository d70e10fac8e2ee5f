/// <summary>
/// An observer callback that receives the integer ID of a timer that fired.
/// </summary>
public interface ITimeStopObserver
{
	void TimerTriggered(int timerID);
}
