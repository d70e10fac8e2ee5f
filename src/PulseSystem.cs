/*
 * Turns hand contact with any listed PlayerHandCollider into haptic beats at the scenario's heart
 * rate, and into a timed pulse check. Every frame it polls the colliders for each hand. While
 * either hand touches, _beatTimer grows and fires one haptic pulse each time it passes 60/pulse
 * seconds, on the left hand if it is touching and otherwise on the right. _time counts how long
 * the contact lasts; at 15 seconds checkPulse is started and ended once, and until then the canvas
 * fill shows progress. Releasing both hands hides the canvas and arms a new check.
 */
using System.Collections.Generic;
using UnityEngine;
using Valve.VR;

public class PulseSystem : MonoBehaviour
{
    bool _playerTouchingLeft;
    bool _playerTouchingRight;
    float _beatTimer;
    float _time;
    float _speed = 1;

    bool _didntCheckBefore= true;
    bool _done = true;
    float _targetTime = 15;

    public CanvasMeasurePuls _canvas;

    [SerializeField]
    List<PlayerHandCollider> _colliders = new List<PlayerHandCollider>();

    ScenarioManager _scenarioManager;

    // Start is called before the first frame update
    void Start()
    {
        // The lookup by name happens once. Update depends on it, so Start must have run first.
        _scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
    }

    public void SetSpeed(float speed)
    {
        _speed = speed;
    }

    // Update is called once per frame
    void Update()
    {
        bool touchedLeft = false;
        foreach (var collider in _colliders)
        {
            if (collider.HasCollidersLeft())
            {
                touchedLeft = true;
                break;
            }
        }

        if (touchedLeft)
        {
            // The beat timer restarts only when a hand first makes contact. The first beat
            // therefore comes one full interval after touching.
            if (!_playerTouchingLeft)
            {
                _beatTimer = 0;
            }
            _playerTouchingLeft = true;
        }
        else
        {
            _playerTouchingLeft = false;
        }

        bool touchedRight = false;
        foreach (var collider in _colliders)
        {
            if (collider.HasCollidersRight())
            {
                touchedRight = true;
                break;
            }
        }

        if (touchedRight)
        {
            if (!_playerTouchingRight)
            {
                _beatTimer = 0;
            }
            _playerTouchingRight = true;
        }
        else
        {
            _playerTouchingRight = false;
        }

        if (_playerTouchingLeft || _playerTouchingRight)
        {
            _beatTimer += Time.deltaTime;
            

            // Example: a pulse of 80 gives an interval of 60/80 = 0.75 s. Subtracting the interval
            // instead of zeroing the timer keeps the leftover time, so the beats do not drift with
            // frame length.
            if (_beatTimer > (60f / _scenarioManager.GetCurrentScenario().GetPulse()))
            {
                Debug.Log("Current: " + _beatTimer.ToString() + ", Factor: " + (60 / _scenarioManager.GetCurrentScenario().GetPulse()).ToString());
                _beatTimer -= (60f / _scenarioManager.GetCurrentScenario().GetPulse());
                Debug.Log("Now: " + _beatTimer.ToString());

                if (_playerTouchingLeft)
                {
                    Debug.Log("Pulse: " + _scenarioManager.GetCurrentScenario().GetPulse().ToString());
                    SteamVR_Actions.default_Haptic[SteamVR_Input_Sources.LeftHand].Execute(0, 0.1f, 110, 1);
                }
                else if (_playerTouchingRight)
                {
                    Debug.Log("Pulse: " + _scenarioManager.GetCurrentScenario().GetPulse().ToString());
                    SteamVR_Actions.default_Haptic[SteamVR_Input_Sources.RightHand].Execute(0, 0.1f, 110, 1);
                }
            }

            _time += Time.deltaTime;
            if(_time >= _targetTime && !_done)
            {
                Singleton<EventManager>.Instance.StartEvent(GameEvent.checkPulse);
                Singleton<EventManager>.Instance.EndEvent(GameEvent.checkPulse);
                _done = true;
            }
            // The fill is the fraction of 15 s: 7.5 s of contact shows half full.
            if (!_done)
            {
                _canvas.SetFill(_time / _targetTime);
            }
            // On the first touching frame after a release, _time is set back to 0 after the check
            // above, so that frame's delta does not count. The canvas is then shown at the first
            // collider's transform.
            if (_didntCheckBefore)
            {
                _time = 0;
                _didntCheckBefore = false;
                _canvas.Show(_colliders[0].transform);
            }
        }
        else
        {
            // With no hand touching, the check is armed again: the next contact restarts the timer
            // and can fire checkPulse once more.
            _didntCheckBefore = true;
            _done = false;
            _canvas.Hide();
        }
    }
}
