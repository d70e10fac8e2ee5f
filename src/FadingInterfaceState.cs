/// <summary>
/// The three states of a fading interface: interactable, hidden or blocked.
/// </summary>
public enum FadingInterfaceState
{
    interactable,
    hidden,
    blocked
}
