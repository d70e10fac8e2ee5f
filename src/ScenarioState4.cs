/// <summary>
/// Named values of scenario 4's int state (GameStateCounter.scenario_state, -1 to 7), compared with
/// Scenario.GetScenarioState(). Constants rather than an enum, so they compare with the int
/// without a cast.
/// </summary>
public static class ScenarioState4
{
    /// <summary>
    /// The final worsening (blood pressure 90/56), in which the EWS check sets
    /// scenario4_state7_checkedEWS.
    /// </summary>
    public const int stenarioState7 = 7;
}
