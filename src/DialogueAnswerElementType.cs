/// <summary>
/// Kinds of dialogue answer element; unset is first, so a default-initialized value is unset.
/// </summary>
public enum DialogueAnswerElementType
{
	unset,
    connection,
    next,
    end
}
