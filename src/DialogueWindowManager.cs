using UnityEngine;

/// <summary>
/// Former dialogue window, replaced by DialogueViewController. It is kept only as the type of
/// ScenarioManager's unused u_dialogueWndwMgr field.
/// </summary>
public class DialogueWindowManager : MonoBehaviour
{
}
