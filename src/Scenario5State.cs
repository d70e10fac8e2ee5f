/// <summary>
/// Scenario 5's states, stored as ints in GameStateCounter.scenario_state. The order is relied on:
/// state0 is 0 (Scenario5.Start writes 0), state0 to state5 ascend (comparisons such as
/// "< state4"), and patientFell and the nurse states come after the normal ones, since the alarm
/// calls the nurse only from patientFell on.
/// </summary>
public enum Scenario5State
{
    state0,
    state1,
    state2,
    state3,
    state4,
    state5,
    daughtterTookPlayerToNurseRoom,
    patientFell,
    nurseJuggle,
    nurseJuggleError
}
