/*
 * Builds five independent ropes, each stretched between a pair of anchor GameObjects set in the
 * Inspector. Each public Generate method loads the "RopeBetweenTwoPoints" prefab from Resources,
 * instantiates it and initializes its RopeBetweenTwoPoints component with two anchor transforms, a
 * material and the same three numeric values. Calling a Generate method again replaces only that
 * kind's rope, so the methods can be called in any order and any number of times.
 */
using UnityEngine;

public class Scenario3RopeManager : MonoBehaviour
{
    /// <summary>
    /// Anchors come in pairs, one pair per rope; each rope needs both of its anchors assigned
    /// before its Generate method runs.
    /// </summary>
    [SerializeField]
    private GameObject _objectAnchorInfusionBottle;

    [SerializeField]
    private GameObject _objectAnchorInfusionArm;

    [SerializeField]
    private GameObject _objectAnchorBedsideAlarmStation;

    [SerializeField]
    private GameObject _objectAnchorBedsideAlarmRemote;

    [SerializeField]
    private GameObject _objectAnchorBedRemoteRemote;

    [SerializeField]
    private GameObject _objectAnchorBedRemoteBed;

    [SerializeField]
    private GameObject _objectAnchorCatheterPatient;

    [SerializeField]
    private GameObject _objectAnchorCatheterBed;

    [SerializeField]
    private GameObject _objectAnchorDrainageWound;

    [SerializeField]
    private GameObject _objectAnchorDrainageBottle;

    /// <summary>
    /// One material per rope, passed straight into that rope's Initialize call.
    /// </summary>
    [SerializeField]
    private Material _materialBedRemote;

    [SerializeField]
    private Material _materialBedsideAlarm;

    [SerializeField]
    private Material _materialInfusion;

    [SerializeField]
    private Material _materialCatheter;

    [SerializeField]
    private Material _materialDrainage;

    /// <summary>
    /// Each rope field holds the rope its Generate method made last, so the next call can destroy
    /// it; it stays null until the first call.
    /// </summary>
    private RopeBetweenTwoPoints _ropeBedRemote;

    private RopeBetweenTwoPoints _ropeBedsideAlarm;

    private RopeBetweenTwoPoints _ropeInfusion;

    private RopeBetweenTwoPoints _ropeCatheter;

    private RopeBetweenTwoPoints _ropeDrainage;

    /// <summary>
    /// Same pattern as the other four Generate methods, differing only in the anchor pair and
    /// material.
    /// </summary>
    public void GenerateDrainage()
    {
        // Unity's overloaded null check also treats an already destroyed rope as null, so a rope
        // removed elsewhere is not destroyed twice.
        if (_ropeDrainage != null)
        {
            // Destroy takes effect at the end of the frame, so the old and new rope can both exist
            // until then.
            Destroy(_ropeDrainage.gameObject);
        }
        GameObject ropeDrainageObj = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeDrainage = ropeDrainageObj.GetComponent<RopeBetweenTwoPoints>();
        // The bottle anchor is passed first and the wound anchor second; each method fixes its own
        // argument order.
        _ropeDrainage.Initialize(_objectAnchorDrainageBottle.transform, _objectAnchorDrainageWound.transform, 0.05f, _materialDrainage, 1.3f, 0.01f);
    }

    public void GenerateCatheter()
    {
        if (_ropeCatheter != null)
        {
            Destroy(_ropeCatheter.gameObject);
        }
        GameObject ropeCatheterObj = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeCatheter = ropeCatheterObj.GetComponent<RopeBetweenTwoPoints>();
        // The bed anchor comes first and the patient anchor second.
        _ropeCatheter.Initialize(_objectAnchorCatheterBed.transform, _objectAnchorCatheterPatient.transform, 0.05f, _materialCatheter, 1.3f, 0.01f);
    }

    public void GenerateInfusion()
    {
        if (_ropeInfusion != null)
        {
            Destroy(_ropeInfusion.gameObject);
        }
        GameObject ropeInfusionObj = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeInfusion = ropeInfusionObj.GetComponent<RopeBetweenTwoPoints>();
        // The arm anchor comes first and the bottle anchor second.
        _ropeInfusion.Initialize(_objectAnchorInfusionArm.transform, _objectAnchorInfusionBottle.transform, 0.05f, _materialInfusion, 1.3f, 0.01f);
    }

    public void GenerateBedBedsideAlarm()
    {
        if (_ropeBedsideAlarm != null)
        {
            Destroy(_ropeBedsideAlarm.gameObject);
        }
        GameObject ropeBedsideAlarmObj = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeBedsideAlarm = ropeBedsideAlarmObj.GetComponent<RopeBetweenTwoPoints>();
        // The remote anchor comes first and the station anchor second.
        _ropeBedsideAlarm.Initialize(_objectAnchorBedsideAlarmRemote.transform, _objectAnchorBedsideAlarmStation.transform, 0.05f, _materialBedsideAlarm, 1.3f, 0.01f);
    }

    public void GenerateRopeBedRemote()
    {
        if (_ropeBedRemote != null)
        {
            Destroy(_ropeBedRemote.gameObject);
        }
        GameObject ropeBedRemoteObj = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeBedRemote = ropeBedRemoteObj.GetComponent<RopeBetweenTwoPoints>();
        // The remote anchor comes first and the bed anchor second.
        _ropeBedRemote.Initialize(_objectAnchorBedRemoteRemote.transform, _objectAnchorBedRemoteBed.transform, 0.05f, _materialBedRemote, 1.3f, 0.01f);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
