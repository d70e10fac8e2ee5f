/// <summary>
/// The two directions of a transition: fade in or fade out.
/// </summary>
public enum TransitionAction
{
	fadeIn,
	fadeOut
}
