/*
 * Handles laser-pointer selection for two SteamVR hands, with one pointer line active at a time;
 * pressing the select action on a hand moves the line to that hand. FixedUpdate casts a ray from
 * the hand whose line is active, shortens the line to the hit, and remembers the
 * InterfaceInteractable found on the hit object or its parents. Update then clicks that remembered
 * target once per press. Selection and clicking share m_currentSelectedInterfaceInteractable, so a
 * click acts on the result of the latest physics step.
 */
using UnityEngine;
using Valve.VR;

public class TestViewController : ViewController
{
    //Variables
    [Header("Hands and Hand Lines")]
    [SerializeField] private GameObject u_leftHand;
    [SerializeField] private GameObject u_rightHand;
    [SerializeField] private LineRenderer u_leftHandPointerLine;
    [SerializeField] private LineRenderer u_rightHandPointerLine;
    /// <summary>
    /// When false, the active line never changes after Start, so only the right hand, whose line
    /// Start enables, can click.
    /// </summary>
    [SerializeField] private bool m_shouldUseLineRenderers = true;

    [Header("Game Objects")]
    [Header("SteamVR Input Sources and Actions")]
    [SerializeField] private SteamVR_Input_Sources u_rightHandInputSource;
    [SerializeField] private SteamVR_Input_Sources u_leftHandInputSource;

    [SerializeField] private SteamVR_Action_Boolean u_grabAction;
    [SerializeField] private SteamVR_Action_Boolean u_selectButtonPressAction;
    [SerializeField] private SteamVR_Action_Boolean u_teleportAction;
    
    // Selected Interface Interactable
    private InterfaceInteractable m_currentSelectedInterfaceInteractable;
    /// <summary>
    /// True from the frame a click is sent until select is released, so holding the button gives
    /// only one click.
    /// </summary>
    private bool m_selectButtonStarted;

    // Functions
    protected override void Start()
    {
        // Base Start is not called here, so the EventManager registration in ViewController.Start
        // does not happen for this class.
        u_rightHandPointerLine.gameObject.SetActive(true);
        u_leftHandPointerLine.gameObject.SetActive(false);
    }

    protected override void Update()
    {
        u_leftHandPointerLine.transform.position = u_leftHand.transform.position;
        u_leftHandPointerLine.transform.rotation = u_leftHand.transform.rotation;

        // Must run before the click checks: pressing select on the inactive hand turns on that
        // hand's line in the same frame, so the press counts as a click at once.
        EnableOrDisableSelectorLines();

        // The right hand takes priority; the left branch runs only when the right-hand test fails.
        if (CheckForBooleanAction(u_selectButtonPressAction, u_rightHandInputSource)
            && u_rightHandPointerLine.gameObject.activeSelf)
        {
            if (!m_selectButtonStarted) {
                m_selectButtonStarted = true;
                SelectButtonClicked(u_rightHandInputSource);
            }
        } else if(CheckForBooleanAction(u_selectButtonPressAction, u_leftHandInputSource)
            && u_leftHandPointerLine.gameObject.activeSelf)
        {
            if (!m_selectButtonStarted) {
                m_selectButtonStarted = true;
                SelectButtonClicked(u_leftHandInputSource);
            }
        } else if(!CheckForBooleanAction(u_selectButtonPressAction, u_leftHandInputSource)
            && !CheckForBooleanAction(u_selectButtonPressAction, u_rightHandInputSource)
            && m_selectButtonStarted) {
            // The flag clears only when both hands have released select; e.g. holding right and
            // then also pressing left sends no second click.
            m_selectButtonStarted = false;
        }
    }

    void FixedUpdate()
    {
        // Bit 8 is set and then all bits are inverted, so the ray hits every layer except layer 8.
        int layerMask = 1 << 8;
        layerMask = ~layerMask;
        RaycastHit hit;
        if (u_leftHandPointerLine.gameObject.activeSelf) { 
            // Rays reach 10 units; on a hit the line's second point moves to z = hit distance,
            // ending the line at the hit.
            if (Physics.Raycast (u_leftHand.transform.position, u_leftHand.transform.TransformDirection (Vector3.forward), out hit, 10, layerMask)) {
                u_leftHandPointerLine.SetPosition (1, new Vector3 (0, 0, hit.distance)); 
                Debug.Log ("Found Raycast: " + hit.collider.gameObject.name);
                // Searches the hit object and its ancestors, so a collider on a child of an
                // interactable still selects that interactable.
                InterfaceInteractable collidedInterfaceInteractable = hit.collider.gameObject.GetComponentInParent<InterfaceInteractable> ();
                if (collidedInterfaceInteractable != null) {
                    CollideWithInterfaceInteractable (collidedInterfaceInteractable);
                } else {
                    ClearCurrentSelectedInterfaceInteractable();
                }
            } else {
                // With no hit the line is drawn at the full 10 units.
                u_leftHandPointerLine.SetPosition (1, new Vector3 (0, 0, 10));
                if (m_currentSelectedInterfaceInteractable != null) {
                    ClearCurrentSelectedInterfaceInteractable();
                }
            }
        } else if(u_rightHandPointerLine.gameObject.activeSelf) {
            if (Physics.Raycast(u_rightHand.transform.position, u_rightHand.transform.TransformDirection(Vector3.forward), out hit, 10, layerMask)) {
                u_rightHandPointerLine.SetPosition (1, new Vector3 (0, 0, hit.distance)); 
                InterfaceInteractable collidedInterfaceInteractable = hit.collider.gameObject.GetComponentInParent<InterfaceInteractable> ();
                if (collidedInterfaceInteractable != null) {
                    CollideWithInterfaceInteractable (collidedInterfaceInteractable);
                } else {
                    ClearCurrentSelectedInterfaceInteractable();
                }
            } else {
                u_rightHandPointerLine.SetPosition (1, new Vector3 (0, 0, 10));
                ClearCurrentSelectedInterfaceInteractable();
            }
        }
    }

    private void ClearCurrentSelectedInterfaceInteractable()
    {
        m_currentSelectedInterfaceInteractable = null;
    }

    void CollideWithInterfaceInteractable(InterfaceInteractable collidedInterfaceInteractible)
    {
        m_currentSelectedInterfaceInteractable = collidedInterfaceInteractible;
    }

    public void Action3Selected()
    {
        Debug.Log("Action 3");
    }

    public void Action4Selected()
    {
        Debug.Log("Action 4");
    }

    /// <summary>
    /// Activates the line of whichever hand holds select, testing the right hand first; with
    /// neither held the lines stay as they are.
    /// </summary>
    private void EnableOrDisableSelectorLines()
    {
        if (!m_shouldUseLineRenderers) { return; }
        if (CheckForBooleanAction(u_selectButtonPressAction, u_rightHandInputSource))
        {
            u_rightHandPointerLine.gameObject.SetActive(true);
            u_leftHandPointerLine.gameObject.SetActive(false);
        }
        else if (CheckForBooleanAction(u_selectButtonPressAction, u_leftHandInputSource))
        {
            u_rightHandPointerLine.gameObject.SetActive(false);
            u_leftHandPointerLine.gameObject.SetActive(true);
        }
    }

    private bool CheckForBooleanAction (SteamVR_Action_Boolean action, SteamVR_Input_Sources source)
    {
        return action.GetState(source);
    }

    /// <summary>
    /// GetAxis gives a Vector3, which converts implicitly to Vector2 and drops z.
    /// </summary>
    private Vector2 CheckForVector2Action (SteamVR_Action_Vector3 action, SteamVR_Input_Sources source)
    {
        return action.GetAxis(source);
    }

    /// <summary>
    /// Clicks the target remembered by FixedUpdate, or does nothing when none is set; source does
    /// not affect which target is clicked.
    /// </summary>
    private void SelectButtonClicked (SteamVR_Input_Sources source)
    {
        if (m_currentSelectedInterfaceInteractable != null) {
            m_currentSelectedInterfaceInteractable.Click();
        } 
    }

    /// <summary>
    /// ViewController.EventStarted calls this when the language changes; here it only logs.
    /// </summary>
    protected override void UpdateLabelsAndTexts()
    {
        Debug.Log("TestViewController::UpdateLabelsAndTexts");
    }
}
