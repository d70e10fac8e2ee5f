/*
 * Drives a tablet UI made of views that are meant to be shown one at a time. Most ShowView methods
 * hide every view first and then activate one. Medicine and remote-action buttons are created from
 * Resources prefabs and placed under layout containers. Each medicine button calls back into
 * OrderMedicine, which replaces the one tracked medicine object at the spawn point. Opening the
 * assessment or EWS view sets a scenario flag once all assessments are done, and the flag depends
 * on the current scenario state. Opening the prescription chart sets flags, raises an event and
 * logs a tracked action using the scenario clock.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class MainTabletInterface : MonoBehaviour
{
    /// <summary>
    /// OrderMedicine copies this object's position and rotation to each medicine it spawns.
    /// </summary>
    [SerializeField] private GameObject _medicineSpawnObject;
    /// <summary>
    /// Holds the medicine object spawned most recently. OrderMedicine destroys it before spawning a
    /// replacement, so only one medicine is tracked at a time.
    /// </summary>
    [SerializeField] private GameObject _lastMedicineObject;
    
    [SerializeField] private GameObject _objectMedicine;
    [SerializeField] private GameObject _objectMainMenu;
    [SerializeField] private GameObject _objectActions;
    [SerializeField] private GameObject _objectAssessment;
    [SerializeField] private GameObject _objectPrescriptionTable;
    [SerializeField] private GameObject _objectBloodtestResults;
    [SerializeField] private GameObject _objectAdmission;

    [SerializeField] private EWSInterface _ewsInterface;
    
    [SerializeField] private RectTransform _mainMenuButtonsTransform;
    [SerializeField] private RectTransform _assessmentButtonsTransform;
    [SerializeField] private AssessmentInterface _assessmentInterface;

    [SerializeField] private RectTransform _medItemsParentTransform;
    [SerializeField] private RectTransform _remoteActionItemsParentTransform;

    /// <summary>
    /// Holds every medicine button made by AddMedItem. DisableMedItem and AddMedItemIfNotAvailable
    /// search it by type.
    /// </summary>
    private List<MedItem> _generatedItems = new List<MedItem>();
    private List<RemoteActionItem> _generatedRemoteActionItems = new List<RemoteActionItem>();

    void Start()
    {
        ShowViewMainMenu();
        // Computes the button layout now, in the same frame, instead of waiting for the layout
        // system's next pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_mainMenuButtonsTransform);
    }

    public void AddAssessmentType(AssessmentType type)
    {
        _assessmentInterface.AddAssessmentType(type);
    }
    
    public void AddRemoteActionItem(RemoteAction action)
    {
        // The prefab is loaded by name from a Resources folder on every call. The new button is
        // not recorded in any list, unlike medicine buttons.
        GameObject genItem = Instantiate(Resources.Load<GameObject>("RemoteActionItem"));
        RemoteActionItem item = genItem.GetComponent<RemoteActionItem>();
        item.SetRemoteAction(action);
        item.SetController(this);

        RectTransform rect = genItem.GetComponent<RectTransform>();
        // SetParent keeps the world placement by default. Resetting scale, rotation and position
        // afterwards makes the button sit in the container's own space.
        rect.SetParent(_remoteActionItemsParentTransform);
        rect.localScale = new Vector3(1, 1, 1);
        rect.localEulerAngles = new Vector3(0, 0, 0);
        rect.localPosition = new Vector3(0, 0, 0);
    }
    
    public void AddMedItem(MedType type)
    {
        GameObject genItem = Instantiate(Resources.Load<GameObject>("MedItem"));
        MedItem item = genItem.GetComponent<MedItem>();
        item.SetMedType(type);
        item.SetInterfaceController(this);

        RectTransform rect = genItem.GetComponent<RectTransform>();
        rect.SetParent(_medItemsParentTransform);
        rect.localScale = new Vector3(1, 1, 1);
        rect.localEulerAngles = new Vector3(0, 0, 0);
        rect.localPosition = new Vector3(0, 0, 0);
        // Recording the button here is what lets later lookups by type find it.
        _generatedItems.Add(item);
    }

    /// <summary>
    /// The first four view objects must be assigned. The other three views and the EWS interface
    /// are skipped when they are left null.
    /// </summary>
    public void HideAllViews()
    {
        _objectMedicine.SetActive(false);
        _objectMainMenu.SetActive(false);
        _objectActions.SetActive(false);
        _objectAssessment.SetActive(false);
        if (_objectBloodtestResults!=null) _objectBloodtestResults.SetActive(false);
        if (_objectAdmission != null) _objectAdmission.SetActive(false);
        if (_objectPrescriptionTable != null)  _objectPrescriptionTable.SetActive(false);
        if (_ewsInterface != null) _ewsInterface.Hide();
    }

    /// <summary>
    /// Unlike most ShowView methods, this does not hide the other views first, so it opens on top
    /// of whatever is showing.
    /// </summary>
    public void ShowViewBloodtestResults()
    {
        _objectBloodtestResults.SetActive(true);
    }
    
    public void ShowViewPrescriptionTable()
    {
        _objectPrescriptionTable.SetActive(true);
        
        // Both flags are set on every opening, not only the first one.
        GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_checkedPrescriptionChart, true);
        GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_didCheckPrescriptionChart, true);

        // Start and end are raised back to back, so the event takes no time.
        EventManager.Instance.StartEvent(GameEvent.checkedPrescriptiohChart);
        EventManager.Instance.EndEvent(GameEvent.checkedPrescriptiohChart);
        
        // The scenario manager is found by object name on each call, so an object with exactly
        // that name must exist in the scene.
        ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
        TrackingManager.Instance.AddAction(scenarioManager.GetHour(), scenarioManager.GetMinute(), scenarioManager.GetSecond(), "Checked Prescription Chart");
    }

    public void ShowViewMedicine()
    {
        HideAllViews();
        _objectMedicine.SetActive(true);
    }
    
    public void ShowViewAssessment()
    {
        HideAllViews();
        _objectAssessment.SetActive(true);

        ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();

        // Flags are set only after every assessment is done. Opening the view earlier records
        // nothing.
        if (_assessmentInterface.AllAssessmentsDone())
        {
            // State 7 sets the state-7 flag. Any other scenario state sets the state-0 flag.
            if (scenarioManager.GetCurrentScenario().GetScenarioState() == ScenarioState4.stenarioState7)
            {
                GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_state7_checkedEWS, true);
            }
            else
            {
                GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWS, true);    
            }
        }
            

        // Every time the view opens, the assessment interface is sent Back and its button layout
        // is rebuilt at once.
        _assessmentInterface.Back();
        LayoutRebuilder.ForceRebuildLayoutImmediate(_assessmentButtonsTransform);
    }

    /// <summary>
    /// Disables every button of this type, duplicates included. If no button has the type, nothing
    /// happens.
    /// </summary>
    public void DisableMedItem(MedType type)
    {
        foreach (MedItem item in _generatedItems)
        {
            if (item.GetMedType() == type)
            {
                item.Disable();
            }
        }
    }
    
    public void ShowViewMainMenu()
    {
        HideAllViews();
        _objectMainMenu.SetActive(true);
    }

    public void ShowViewActions()
    {
        HideAllViews();
        _objectActions.SetActive(true);
    }
    
    /// <summary>
    /// Uses the same flag logic as ShowViewAssessment, so opening either view once all assessments
    /// are done sets the same EWS flag.
    /// </summary>
    public void ShowViewEWS()
    {
        HideAllViews();
        _ewsInterface.Show();

        ScenarioManager scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();

        if (_assessmentInterface.AllAssessmentsDone())
        {
            if (scenarioManager.GetCurrentScenario().GetScenarioState() == ScenarioState4.stenarioState7)
            {
                GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_state7_checkedEWS, true);
            }
            else
            {
                GameStateVariableManager.Instance.SetGameStateVariable(GameStateVariable.scenario4_state0_checkedEWS, true);    
            }
        }
    }
    
    public void ShowViewAdmission()
    {
        HideAllViews();
        _objectAdmission.SetActive(true);
    }

    public void ClearLastMedicineObject()
    {
        // The field is not cleared here. Only the object it refers to is destroyed.
        Destroy(_lastMedicineObject);
    }

    public GameObject GetLastMedicineObject()
    {
        return _lastMedicineObject;
    }
    
    /// <summary>
    /// The enum member's name is used as the resource path. For example, paracetamol loads the
    /// prefab at Medicine/paracetamol.
    /// </summary>
    public void OrderMedicine(MedType type)
    {
        // The previous medicine is destroyed before the new one spawns, so each order replaces the
        // last one.
        if (_lastMedicineObject != null)
        {
            Destroy(_lastMedicineObject.gameObject);
        }
        
        GameObject medicine = Instantiate(Resources.Load<GameObject>("Medicine/" + type.ToString()));
        medicine.transform.position = _medicineSpawnObject.transform.position;
        medicine.transform.eulerAngles = _medicineSpawnObject.transform.eulerAngles;
        _lastMedicineObject = medicine;
    }

    /// <summary>
    /// Scans the whole list and adds a button only if no button has this type yet. Repeated calls
    /// with the same type therefore add just one button.
    /// </summary>
    public void AddMedItemIfNotAvailable(MedType type)
    {
        bool alreadyAvailable = false;
        foreach (MedItem item in _generatedItems)
        {
            if (item.GetMedType() == type)
            {
                alreadyAvailable = true;
            }
        }

        if (!alreadyAvailable)
        {
            AddMedItem(type);
        }
    }
    
    void Update()
    {
        
    }
}
