/// <summary>
/// The two sitting options for scenario 5: on a chair or on a wheelchair.
/// </summary>
public enum Scenario5WagnerSitType {
    sitOnChair,
    sitOnWheelchair
}
