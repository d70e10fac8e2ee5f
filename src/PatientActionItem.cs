using TMPro;
using UnityEngine;

public class PatientActionItem : MonoBehaviour
{
    [SerializeField] private TMP_Text _textAction;
    /// <summary>
    /// Serialized so the prefab has a default type until SetActionType replaces it.
    /// </summary>
    [SerializeField] private PatientInteractionButtonType _actionType;

    private PatientActionInterface _controller;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetController(PatientActionInterface controller)
    {
        _controller = controller;
    }
    
    public PatientInteractionButtonType GetActionType()
    {
        return _actionType;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void SetActionType(PatientInteractionButtonType actionType)
    {
        _actionType = actionType;
    }
}
