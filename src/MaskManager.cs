/*
 * Draws the tube between the mask and an oxygen source as a rope created from a Resources prefab.
 * PutOnMask replaces any current rope. It attaches to the humidifier anchor once
 * InstallOxygenHumidifier has set its flag, and to the plain oxygen anchor otherwise. TakeOffMask
 * destroys the current rope.
 */
using UnityEngine;

public class MaskManager : MonoBehaviour
{
    public RopeBetweenTwoPoints _currentRope;
    public GameObject _anchorMask, _anchorOxygen, _anchorOxygenHumidifier;
    public bool _oxygenHumidifierInstalled, _airOxyblenderInstalled;
    public Material _ropeMaterial;

    void Start()
    {
        
    }

    public void InstallOxygenHumidifier()
    {
        _oxygenHumidifierInstalled = true;
        PutOnMask();
        Debug.Log("MaskManager Test");
    }
    
    public void PutOnMask()
    {
        // Removing the old rope first means at most one rope exists at a time.
        if (_currentRope != null)
        {
            TakeOffMask();
        }
        
        GameObject ropeObject = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        RopeBetweenTwoPoints rope = ropeObject.GetComponent<RopeBetweenTwoPoints>();
        _currentRope = rope;

        if (!_oxygenHumidifierInstalled)
        {
            rope.Initialize(_anchorMask.transform,_anchorOxygen.transform, 0.1f, _ropeMaterial, 1.05f, 0.01f);
        }else
        {
            rope.Initialize(_anchorMask.transform, _anchorOxygenHumidifier.transform, 0.1f, _ropeMaterial, 1.05f, 0.01f);
        }

        Debug.Log("MaskManager Test");
    }

    public void TakeOffMask()
    {
        // Expects a current rope to exist. PutOnMask calls this only when one does.
        Destroy(_currentRope.gameObject);
        _currentRope = null;
        Debug.Log("MaskManager Test");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
