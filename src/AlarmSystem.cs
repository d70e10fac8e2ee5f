using UnityEngine;

/// <summary>
/// The ward's alarm panel in scenario 5: the alarm, which is on when the scenario starts and is
/// switched off by the player or by a colleague, and the emergency call, which the player toggles.
/// Each state has its looping sound and its light, both optional.
/// </summary>
public class AlarmSystem : MonoBehaviour
{
    /// <summary>
    /// Nothing in the scenario switches the alarm on, so it starts on: Scenario5 times how long it
    /// stays on and only ever switches it off.
    /// </summary>
    [SerializeField]
    private bool _isAlarmOn = true;
    [SerializeField]
    private bool _isEmergencyOn = false;

    public AudioSource _soundAlarm;
    public GameObject _lightAlarm;

    public AudioSource _soundEmergency;
    public GameObject _lightEmergency;

    // Start is called before the first frame update
    void Start()
    {
        ShowState(_isAlarmOn, _soundAlarm, _lightAlarm);
        ShowState(_isEmergencyOn, _soundEmergency, _lightEmergency);
    }

    public bool IsAlarmOn()
    {
        return _isAlarmOn;
    }

    public bool IsEmergencyOn()
    {
        return _isEmergencyOn;
    }

    public void ToggleAlarm()
    {
        _isAlarmOn = !_isAlarmOn;
        Debug.Log("AlarmSystem::ToggleAlarm alarm is " + (_isAlarmOn ? "on" : "off"));
        ShowState(_isAlarmOn, _soundAlarm, _lightAlarm);
    }

    public void ToggleEmergency()
    {
        _isEmergencyOn = !_isEmergencyOn;
        Debug.Log("AlarmSystem::ToggleEmergency emergency is " + (_isEmergencyOn ? "on" : "off"));
        ShowState(_isEmergencyOn, _soundEmergency, _lightEmergency);
    }

    /// <summary>
    /// The sound loops while its state is on.
    /// </summary>
    private void ShowState(bool isOn, AudioSource sound, GameObject light)
    {
        if (sound != null)
        {
            if (isOn)
            {
                sound.loop = true;
                sound.Play();
            }
            else
            {
                sound.Stop();
            }
        }

        if (light != null)
        {
            light.SetActive(isOn);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
