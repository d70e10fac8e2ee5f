/*
 * Applies the patient skin chosen in the settings panels to the scenario's character renderers,
 * once, on the first Update. The skin index comes from the same PlayerPrefs key the settings
 * controllers write, with the key built from _scenarioId, and it selects one of three material
 * lists. _scenarioId also decides which renderers receive those materials. _done stops the work
 * from repeating, so clearing it makes the next frame apply the stored skin again.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinColorChanger : MonoBehaviour
{
    public int _scenarioId;
    [SerializeField] public List<Material> _materials1 = new List<Material>();
    [SerializeField] public List<Material> _materials2 = new List<Material>();
    [SerializeField] public List<Material> _materials3 = new List<Material>();
    public Renderer _smithBodyArms;
    public Renderer _smithLegs;
    public Renderer _margrethe;
    public SkinnedMeshRenderer _wagnerBodyArms;
    public SkinnedMeshRenderer _wagnerLegs;
    public bool _done;

    // Start is called before the first frame update
    void Start()
    {
    }

    void Update()
    {
        if (!_done)
        {
            // E.g. _scenarioId 3 reads "settings_scenario3_patientSkin", and an unset key gives 0
            // and so _materials1.
            int color = PlayerPrefs.GetInt("settings_scenario" + _scenarioId + "_patientSkin");
            List<Material> materials = new List<Material>();

            // Only 0, 1 and 2 select a list, and the chosen list needs at least as many entries as
            // the slots copied below: two for scenarios 1 and 3, three for scenario 2.
            if(color == 0)
            {
                materials = _materials1;
            } else if(color == 1)
            {
                materials = _materials2;
            } else if(color == 2)
            {
                materials = _materials3;
            }

            Debug.Log("Skin Color Index is: " + color);


            if (_scenarioId == 1)
            {
                // Renderer.materials returns a copy of the array, so the slots are changed in that
                // copy and assigned back for the change to take effect.
                Material[] mats = _wagnerBodyArms.materials;
                mats[0] = materials[0];
                mats[1] = materials[1];
                Material[] mats2 = _wagnerLegs.materials;
                mats2[0] = materials[0];

                _wagnerBodyArms.materials = mats;
                _wagnerLegs.materials = mats2;
            }

            else if(_scenarioId == 2)
            {
                Material[] mats = _margrethe.materials;
                mats[0] = materials[0];
                mats[1] = materials[1];
                mats[2] = materials[2];
                _margrethe.materials = mats;
            }

            else if(_scenarioId == 3)
            {
                Material[] mats = _smithBodyArms.materials;
                mats[0] = materials[0];
                mats[1] = materials[1];
                Material[] mats2 = _smithLegs.materials;
                mats2[0] = materials[0];
                _smithBodyArms.materials = mats;
                _smithLegs.materials = mats2;
            }

            // Set for any _scenarioId, including values that match no branch, so the PlayerPrefs
            // lookup happens only once.
            _done = true;
        }
    }
}
