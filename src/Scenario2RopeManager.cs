/*
 * Creates and removes rope objects between pairs of anchor objects assigned in the Inspector, one
 * rope slot per connection. Each Generate method destroys the rope its slot already holds,
 * instantiates the "RopeBetweenTwoPoints" prefab from a Resources folder, keeps its
 * RopeBetweenTwoPoints component in the slot and calls Initialize with two anchor transforms, a
 * material and three numbers. Most Delete methods destroy the rope in their slot without clearing
 * the field. Some anchors are shared: the output O2 anchor ends both the normal mask and
 * oxyblender O2 ropes, and the normal mask anchor also ends the oxyblender mask rope.
 */
using UnityEngine;

public class Scenario2RopeManager : MonoBehaviour
{
    #region Private Fields

    /// <summary>
    /// Each field holds the rope that the matching Generate method created most recently. It stays
    /// null until that method runs, and Delete leaves the reference in place.
    /// </summary>
    RopeBetweenTwoPoints _ropeCPAP;
    RopeBetweenTwoPoints _ropeNIV;
    RopeBetweenTwoPoints _ropeNormalMask;
    RopeBetweenTwoPoints _ropeHumidiferMask;
    RopeBetweenTwoPoints _ropeAirOxyblenderAir;
    RopeBetweenTwoPoints _ropeAirOxyblenderO2;
    RopeBetweenTwoPoints _ropeAirOxyblenderMask;
    RopeBetweenTwoPoints _ropeCatheter;
    /// <summary>
    /// Only GenerateCatheterHand sets or destroys this field. Its rope lasts until the next
    /// GenerateCatheterHand call replaces it, or until Unity destroys it with its scene.
    /// </summary>
    RopeBetweenTwoPoints _ropeCatheterHand;
    #endregion

    #region Unity Inspector Fields

    /// <summary>
    /// Anchors are read only when a Generate method runs, so one left unassigned fails only when a
    /// rope needs it. Each rope takes its transforms, not copies of positions.
    /// </summary>
    [SerializeField] GameObject _objectAnchorAirOxyblenderAir;
    [SerializeField] GameObject _objectAnchorAirOxyblenderO2;
    [SerializeField] GameObject _objectAnchorAirOxyblenderMask;
    [SerializeField] GameObject _objectAnchorOutputO2;
    [SerializeField] GameObject _objectAnchorOutputAir;
    [SerializeField] GameObject _objectAnchorNIVMask;
    [SerializeField] GameObject _objectAnchorNIVDevice;
    [SerializeField] GameObject _objectAnchorHumidifierMask;
    [SerializeField] GameObject _objectAnchorHumidifierObject;
    [SerializeField] GameObject _objectAnchorNormalMask;
    [SerializeField] GameObject _objectAnchorCatheterPatient;
    [SerializeField] GameObject _objectAnchorCatheterBed;
    [SerializeField] GameObject _objectAnchorCPAPMask;
    [SerializeField] GameObject _objectAnchorCPAPDevice;
    [SerializeField] GameObject _objectAnchorCatheterHandHand;
    [SerializeField] GameObject _objectAnchorCatheterHandInfusion;
    /// <summary>
    /// Each material goes to exactly one rope's Initialize call.
    /// </summary>
    [SerializeField] Material _materialCatheter;
    [SerializeField] Material _materialCatheterHand;
    [SerializeField] Material _materialNIV;
    [SerializeField] Material _materialCPAP;
    [SerializeField] Material _materialAirOxyblenderAir;
    [SerializeField] Material _materialAirOxyblenderO2;
    [SerializeField] Material _materialAirOxyblenderMask;
    [SerializeField] Material _materialHumidifierMask;
    [SerializeField] Material _materialNormalMask;

    #endregion

    #region Rope Managing Methodes
    /// <summary>
    /// Destroys the old rope first so that repeated calls keep at most one humidifier-mask rope.
    /// This rope passes 0.12, 1.3 and 0.01, the same numbers as the oxyblender mask, CPAP and
    /// catheter ropes.
    /// </summary>
    public void GenerateHumidifierMask()
    {
        if (_ropeHumidiferMask != null)
        {
            Destroy(_ropeHumidiferMask.gameObject);
        }
        // Resources.Load returns null if no prefab with this name is in a Resources folder, and
        // Instantiate then throws before the field is replaced.
        GameObject _newRope = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        // Initialize is called on this component, so the prefab's root must carry
        // RopeBetweenTwoPoints or GetComponent returns null.
        _ropeHumidiferMask = _newRope.GetComponent<RopeBetweenTwoPoints>();
        _ropeHumidiferMask.Initialize(_objectAnchorHumidifierMask.transform,
                                      _objectAnchorHumidifierObject.transform,
                                      0.12f,
                                      _materialHumidifierMask,
                                      1.3f,
                                      0.01f);
    }

    /// <summary>
    /// Uses 1.02 and 0.001 where the mask ropes from the humidifier and oxyblender use 1.3 and
    /// 0.01.
    /// </summary>
    public void GenerateNormalMask()
    {
        if (_ropeNormalMask != null)
        {
            Destroy(_ropeNormalMask.gameObject);
        }
        GameObject _newRope = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeNormalMask = _newRope.GetComponent<RopeBetweenTwoPoints>();
        // The second anchor is the output O2 anchor, which the oxyblender O2 rope also uses as its
        // end.
        _ropeNormalMask.Initialize(_objectAnchorNormalMask.transform,
                                      _objectAnchorOutputO2.transform,
                                      0.12f,
                                      _materialNormalMask,
                                      1.02f,
                                      0.001f);
    }

    /// <summary>
    /// Ends at the normal mask anchor, so this rope and the normal mask rope can both attach to
    /// that object at the same time.
    /// </summary>
    public void GenerateAirOxyblenderMask()
    {
        if (_ropeAirOxyblenderMask != null)
        {
            Destroy(_ropeAirOxyblenderMask.gameObject);
        }
        GameObject _newRope = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeAirOxyblenderMask = _newRope.GetComponent<RopeBetweenTwoPoints>();
        _ropeAirOxyblenderMask.Initialize(_objectAnchorAirOxyblenderMask.transform,
                                      _objectAnchorNormalMask.transform,
                                      0.12f,
                                      _materialAirOxyblenderMask,
                                      1.3f,
                                      0.01f);
    }

    /// <summary>
    /// Uses 0.12, 1.01 and 0.001, like the oxyblender air and NIV ropes.
    /// </summary>
    public void GenerateAirOxyblenderO2()
    {
        if (_ropeAirOxyblenderO2 != null)
        {
            Destroy(_ropeAirOxyblenderO2.gameObject);
        }
        GameObject _newRope = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeAirOxyblenderO2 = _newRope.GetComponent<RopeBetweenTwoPoints>();
        _ropeAirOxyblenderO2.Initialize(_objectAnchorAirOxyblenderO2.transform,
                                      _objectAnchorOutputO2.transform,
                                      0.12f,
                                      _materialAirOxyblenderO2,
                                      1.01f,
                                      0.001f);
    }
    /// <summary>
    /// Pairs the oxyblender air anchor with the output air anchor. Otherwise it follows the same
    /// steps as GenerateAirOxyblenderO2.
    /// </summary>
    public void GenerateAirOxyblenderAir()
    {
        if (_ropeAirOxyblenderAir != null)
        {
            Destroy(_ropeAirOxyblenderAir.gameObject);
        }
        GameObject _newRope = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeAirOxyblenderAir = _newRope.GetComponent<RopeBetweenTwoPoints>();
        _ropeAirOxyblenderAir.Initialize(_objectAnchorAirOxyblenderAir.transform,
                                      _objectAnchorOutputAir.transform,
                                      0.12f,
                                      _materialAirOxyblenderAir,
                                      1.01f,
                                      0.001f);
    }

    /// <summary>
    /// The mask anchor goes first and the device anchor second, the order the CPAP rope also uses.
    /// </summary>
    public void GenerateNIV()
    {
        if (_ropeNIV != null)
        {
            Destroy(_ropeNIV.gameObject);
        }
        GameObject _newRope = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeNIV = _newRope.GetComponent<RopeBetweenTwoPoints>();
        _ropeNIV.Initialize(_objectAnchorNIVMask.transform,
                                      _objectAnchorNIVDevice.transform,
                                      0.12f,
                                      _materialNIV,
                                      1.01f,
                                      0.001f);
    }

    /// <summary>
    /// Uses the same numbers as the NIV rope except 1.3 and 0.01 in place of 1.01 and 0.001.
    /// </summary>
    public void GenerateCPAP()
    {
        if (_ropeCPAP != null)
        {
            Destroy(_ropeCPAP.gameObject);
        }
        GameObject _newRope = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeCPAP = _newRope.GetComponent<RopeBetweenTwoPoints>();
        _ropeCPAP.Initialize(_objectAnchorCPAPMask.transform,
                                      _objectAnchorCPAPDevice.transform,
                                      0.12f,
                                      _materialCPAP,
                                      1.3f,
                                      0.01f);
    }

    public void GenerateCatheter()
    {
        if (_ropeCatheter != null)
        {
            Destroy(_ropeCatheter.gameObject);
        }
        GameObject _newRope = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeCatheter = _newRope.GetComponent<RopeBetweenTwoPoints>();
        // The bed anchor comes first here, before the patient anchor.
        _ropeCatheter.Initialize(_objectAnchorCatheterBed.transform,
                                      _objectAnchorCatheterPatient.transform,
                                      0.12f,
                                      _materialCatheter,
                                      1.3f,
                                      0.01f);
    }

    /// <summary>
    /// The only rope to pass 0.05 in place of 0.12. Its other numbers match the catheter rope.
    /// </summary>
    public void GenerateCatheterHand()
    {
        if (_ropeCatheterHand != null)
        {
            Destroy(_ropeCatheterHand.gameObject);
        }
        GameObject _newRope = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeCatheterHand = _newRope.GetComponent<RopeBetweenTwoPoints>();
        _ropeCatheterHand.Initialize(_objectAnchorCatheterHandHand.transform,
                                      _objectAnchorCatheterHandInfusion.transform,
                                      0.05f,
                                      _materialCatheterHand,
                                      1.3f,
                                      0.01f);
    }
    /// <summary>
    /// Destroy takes effect at the end of the current frame. After that, Unity's overloaded ==
    /// makes the field compare equal to null, so later Delete or Generate calls skip it.
    /// </summary>
    public void DeleteHumidifierMask()
    {
        if(_ropeHumidiferMask != null)
        {
            Destroy(_ropeHumidiferMask.gameObject);
        }
    }
    /// <summary>
    /// Leaves the oxyblender mask rope, which shares the normal mask anchor, in place.
    /// </summary>
    public void DeleteNormalMask()
    {
        if (_ropeNormalMask != null)
        {
            Destroy(_ropeNormalMask.gameObject);
        }
    }
    /// <summary>
    /// The field keeps its reference after this call, so a later Generate call does the destroy
    /// check again before creating a new rope.
    /// </summary>
    public void DeleteAirOxyblenderMask()
    {
        if (_ropeAirOxyblenderMask != null)
        {
            Destroy(_ropeAirOxyblenderMask.gameObject);
        }
    }
    public void DeleteAirOxyblenderO2()
    {
        if (_ropeAirOxyblenderO2 != null)
        {
            Destroy(_ropeAirOxyblenderO2.gameObject);
        }
    }
    /// <summary>
    /// Removes only the air rope. The O2 and mask ropes from the oxyblender have their own Delete
    /// methods.
    /// </summary>
    public void DeleteAirOxyblenderAir()
    {
        if (_ropeAirOxyblenderAir != null)
        {
            Destroy(_ropeAirOxyblenderAir.gameObject);
        }
    }
    public void DeleteNIV()
    {
        if (_ropeNIV != null)
        {
            Destroy(_ropeNIV.gameObject);
        }
    }
    public void DeleteCPAP()
    {
        if (_ropeCPAP != null)
        {
            Destroy(_ropeCPAP.gameObject);
        }
    }
    /// <summary>
    /// Does not touch the catheter-hand rope, which is held in its own field.
    /// </summary>
    public void DeleteCatheter()
    {
        if (_ropeCatheter != null)
        {
            Destroy(_ropeCatheter.gameObject);
        }
    }

    #endregion
    /// <summary>
    /// Creates no ropes. Every rope appears only when other code calls a Generate method.
    /// </summary>
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
