/// <summary>
/// Entry of ScenarioManager's _conditions list, which nothing reads. Serializable so the list can
/// be edited in the inspector.
/// </summary>
[System.Serializable]
public class SimulationCondition
{
}
