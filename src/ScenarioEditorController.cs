/*
 * Shows the settings panel of one of three scenarios according to a dropdown. OnEnable and
 * DropdownChanged both go through RefreshSettings, which hides every panel and then refreshes and
 * activates only the one whose index matches.
 */
using TMPro;
using UnityEngine;

public class ScenarioEditorController : MonoBehaviour
{
    [SerializeField] private SettingsControllerScenario1 _controller1;
    [SerializeField] private SettingsControllerScenario2 _controller2;
    [SerializeField] private SettingsControllerScenario3 _controller3;

    [SerializeField] private TMP_Dropdown _dropdownScenario;

    // Start is called before the first frame update
    void Start()
    { 

    }

    public void OnEnable()
    {
        DropdownChanged();
    }

    public void HideAll()
    {
        _controller1.gameObject.SetActive(false);
        _controller2.gameObject.SetActive(false);
        _controller3.gameObject.SetActive(false);
    }

    public void RefreshSettings()
    {
        HideAll();

        // Indexes 0, 1 and 2 map to scenarios 1, 2 and 3. For example, value 1 refreshes and shows
        // only the second panel, and any other value leaves all panels hidden.
        if (_dropdownScenario.value == 0)
        {
            _controller1.Refresh();
            _controller1.gameObject.SetActive(true);
        }

        if (_dropdownScenario.value == 1)
        {
            _controller2.Refresh();
            _controller2.gameObject.SetActive(true);
        }

        if (_dropdownScenario.value == 2)
        {
            _controller3.Refresh();
            _controller3.gameObject.SetActive(true);
        }
    }

    public void DropdownChanged()
    {
        RefreshSettings();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
