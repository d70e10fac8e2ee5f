/// <summary>
/// The grabbable devices of the ward scenarios (pulse oximeter, oxygen humidifier, mask, cuff). It
/// is a VireThrowable, so the same dropzones take it, and needs nothing of its own.
/// </summary>
public class WelnoroThrowable : VireThrowable
{
}
