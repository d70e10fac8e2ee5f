using TMPro;
using UnityEngine;

public class PatientActionItem : MonoBehaviour
{
    [SerializeField] private TMP_Text _textAction;
    /// <summary>
    /// Serialized so the prefab has a default type until SetActionType replaces it.
    /// </summary>
    [SerializeField] private ActionType _actionType;

    private PatientActionInterface _controller;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetController(PatientActionInterface controller)
    {
        _controller = controller;
    }
    
    public ActionType GetActionType()
    {
        return _actionType;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void SetActionType(ActionType actionType)
    {
        _actionType = actionType;
    }
}
