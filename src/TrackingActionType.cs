/// <summary>
/// Kind of a tracked action. TrackingAction never sets its _type, so every action keeps the default,
/// unknown.
/// </summary>
public enum TrackingActionType
{
    unknown
}
