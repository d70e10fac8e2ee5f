/// <summary>
/// The two actions a dialogue choice tracker can take: advance or connection.
/// </summary>
public enum DialogueChoiceTrackerActionType
{
    advance,
    connection
}
