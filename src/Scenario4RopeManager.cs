using UnityEngine;




/// <summary>
/// Holds at most one infusion line and one mask line; each Generate call replaces its own kind
/// only.
/// </summary>
public class Scenario4RopeManager : MonoBehaviour
{
    private RopeBetweenTwoPoints _ropeInfusion;
    private RopeBetweenTwoPoints _ropeMask;

    [SerializeField]  private GameObject _objectAnchorInfusionBottle;
    [SerializeField]  private GameObject _objectAnchorInfusionArm;
    [SerializeField]  private GameObject _objectAnchorMaskOxygen;
    [SerializeField]  private GameObject _objectAnchorMaskEnd;

    [SerializeField]  private Material _materialInfusion;
    [SerializeField]  private Material _materialMask;


    public void GenerateInfusion()
    {
        if (_ropeInfusion != null)
        {
            Destroy(_ropeInfusion.gameObject);
        }

        // Destroy takes effect at the end of the frame, so the old line and this new one coexist
        // briefly. The prefab is loaded by name from a Resources folder; renaming it breaks this
        // load.
        GameObject ropeSpawned = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeInfusion = ropeSpawned.GetComponent<RopeBetweenTwoPoints>();

        // Arm is passed as the first anchor and bottle as the second, matching the mask call's
        // end-then-supply order. The numeric arguments are shared with the mask line.
        _ropeInfusion.Initialize(_objectAnchorInfusionArm.transform, _objectAnchorInfusionBottle.transform, 0.05f, _materialInfusion, 1.3f, 0.01f);
    }
    
    
    public void GenerateMask()
    {
        if (_ropeMask != null)
        {
            Destroy(_ropeMask.gameObject);
        }

        GameObject ropeSpawned = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeMask = ropeSpawned.GetComponent<RopeBetweenTwoPoints>();

        _ropeMask.Initialize(_objectAnchorMaskEnd.transform, _objectAnchorMaskOxygen.transform, 0.05f, _materialMask, 1.3f, 0.01f);
    }
    
    

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
