/*
 * Keeps a game clock of day, hour, minute and fractional seconds that Update advances each frame
 * unless time is frozen. It also runs countdown timers ("time stop events") whose end time is
 * fixed from the clock when they are added. When a timer is due, Update tells each registered
 * ITimeStopObserver its id and removes it. AddMinutes moves the clock forward by calling Update
 * directly, and the whole state can be exported to and restored from TimeManagerSaveData. Awake
 * finds the EventManager by object name and registers with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoBehaviour, IEventObserver
{
    public GameObject large;
    public GameObject small;
    public GameObject sec;

    /// <summary>
    /// The clock starts at 06:00 on day 1, shift 1.
    /// </summary>
    private int _hour24 = 6;
    private int _day = 1;
    private int _shift = 1;
    int _minute=0;

    /// <summary>
    /// Game seconds as a float; at 60 fps each frame adds about 0.83 (0.0167 × 50), so one game
    /// minute takes about 1.2 real seconds.
    /// </summary>
    float _second = 0;

    public UnityEngine.UI.Text clockText;
    public GameObject _objClock;
    /// <summary>
    /// _timeFrozen is set by StopTime and cleared by StartTime; _timeFrozenByEvent also stops time
    /// passing; _addingMinutes marks an Update call made from AddMinutes.
    /// </summary>
    bool _timeFrozen;
    bool _timeFrozenByEvent;
    bool _addingMinutes;

    /// <summary>
    /// Set only by LoadDataFromSave, so they report the day and shift held in the loaded save.
    /// </summary>
    private int _previousDay = 0;
    private int _previousShift = 0;

    private GameManager _gameMgr;
    private EventManager _eventMgr;

    /// <summary>
    /// Pending timers; their ids are unique because each new id is one more than the largest id
    /// present.
    /// </summary>
    [SerializeField]
    List<TimeStopEvent> _timeStopEvents = new List<TimeStopEvent>();
    List<ITimeStopObserver> _timeStopObservers = new List<ITimeStopObserver>();

    private void Awake()
    {
        GameObject eventManagerObject = GameObject.Find("EventManager");
        if (eventManagerObject == null) {
            Debug.Log("TimeManager::Awake() could not find Event Manager Game Object");
            _eventMgr = null;
        }
        else {
            _eventMgr = eventManagerObject.GetComponent<EventManager>();
            if (_eventMgr == null) {
                Debug.Log("TimeManager::Awake() could not find EventManager Component.");
            }
        }
        _gameMgr = Singleton<GameManager>.Instance;
        _eventMgr.RegisterObserver(this);
    }

    void Start()
    {
        UpdateTimeUIPanel();
    }

    void Update()
    {
        // Arrow keys adjust the clock directly by an hour or 15 minutes; the branches below borrow
        // and carry. Keys and frame time count once a frame, not again when AddMinutes calls this.
        if (!_addingMinutes && Input.GetKeyUp(KeyCode.UpArrow))
        {
            _hour24++;
        }
        if (!_addingMinutes && Input.GetKeyUp(KeyCode.DownArrow))
            _hour24--;
        if (!_addingMinutes && Input.GetKeyUp(KeyCode.RightArrow))
            _minute += 15;
        if (!_addingMinutes && Input.GetKeyUp(KeyCode.LeftArrow))
            _minute -= 15;

        if (!_addingMinutes && !_timeFrozen && !_timeFrozenByEvent)
            _second += Time.deltaTime*50; //*50 otherwise game time is too slow, min to sec = *60 results boring time gaps

        // At most one hour is carried per call; e.g. AddMinutes(130) at :00 leaves 70 minutes
        // after its own Update, and the next frame brings that to 10.
        if (_second >= 60)
        {
            _second -= 60;
            _minute++;
        }

        if (_minute >= 60)
        {
            _hour24++;
            _minute -= 60;
            StartTimeEvent();
        };

        if (_minute < 0)
        {
            _hour24--;
            _minute += 60;
        }

        // The hour rolls over at 24, as AddTimeStopEvent wraps end hours, keeping both in 0..23.
        if (_hour24 >= 24)
        {
            _hour24 -= 24;
            _day++;
        }

        if (_hour24 < 0)
        {
            _hour24 += 24;
            _day--;
        }

        // Iterates backwards so that removing an entry inside the loop skips none; observers are
        // notified before the event is removed.
        for(int i = _timeStopEvents.Count - 1; i >= 0; --i) {
            TimeStopEvent currentEvent = _timeStopEvents[i];
            bool endEvent = false;
            // An event ending on an earlier day is due; one ending today once the clock has passed
            // its minute. Seconds are never compared.
            if (currentEvent.endingDay < _day) {
                endEvent = true;
            }
            else if (currentEvent.endingDay == _day) {
                // E.g. with a timer ending on day 1 at 07:15: at 07:15 it is not due, at 07:16 it
                // is due through the minute test, and at 08:00 it is due through the hour test.
                if (currentEvent.endingHour < _hour24) {
                    endEvent = true;
                }
                else if (currentEvent.endingHour <= _hour24 && currentEvent.endingMinute < _minute) {
                    endEvent = true;
                }
            }
            if (endEvent)
            {
                foreach (ITimeStopObserver observer in _timeStopObservers)
                {
                    observer.TimerTriggered(currentEvent.id);
                }
                _timeStopEvents.Remove(currentEvent);
            }
        }
    }

    public int GetMinute()
    {
        return _minute;
    }

    public int GetHour()
    {
        return _hour24;
    }

    public int GetDay()
    {
        return _day;
    }

    public int GetShift()
    {
        return _shift;
    }


    /// <summary>
    /// Only stops the automatic advance; arrow keys and AddMinutes still change the clock.
    /// </summary>
    public void StopTime()
    {
        _timeFrozen = true;
    }

    public void StartTime()
    {
        _timeFrozen = false;
        StartTimeEvent();
    }

    public bool IsTimeStopped()
    {
        return _timeFrozen;
    }

    /// <summary>
    /// Neither setter validates or wraps its value; e.g. SetMinute(75) becomes one hour later at
    /// minute 15 on the next Update.
    /// </summary>
    public void SetHour(int hour)
    {
        _hour24 = hour;
    }

    public void SetMinute(int minute)
    {
        _minute = minute;
    }

    void UpdateTimeUIPanel()
    {
    }

    public void AddMinutes(uint minutes) {
        // Calls asking for more than 500 minutes are logged and change nothing.
        if (minutes > 500) {
            Debug.Log("TimeManager::AddMinutes called with minutes > 500. This is most likely an error. This method is not designed to skip large parts of time at once.");
            return;
        }
        _minute += (int)minutes;
        // Calling Update directly applies the carry and fires any due timers immediately instead
        // of waiting for the next frame.
        _addingMinutes = true;
        Update();
        _addingMinutes = false;
        UpdateTimeUIPanel();
    }

    /// <summary>
    /// Day 0 is accepted, but shift must be at least 1.
    /// </summary>
    public void SetDay(int day)
    {
        if (day >= 0)
        {
            _day = day;
            Debug.Log("TimeManager: Set Day to " + day);
        } else
            Debug.Log("TimeManager::SetDay() day must be greater than or equals zero");
    }

    public void SetShift(int shift)
    {
        if (shift > 0)
        {
            _shift = shift;
            Debug.Log("TimeManager: Set Shift to " + _shift);
        }
        else
            Debug.Log("TimeManager::SetShift() shift must be greater than zero");
    }




    void StartTimeEvent()
    {
    }

    /// <summary>
    /// Each observer is kept once, and observers are notified in the order they registered.
    /// </summary>
    public void RegisterTimeStopObserver(ITimeStopObserver newObserver) {
        if (_timeStopObservers.Contains(newObserver)) {
            Debug.Log("TimeManager::RegisterTimeStopObserver() called with provided observer already in _timeStopObservers.");
            return;
        }
        _timeStopObservers.Add(newObserver);
    }

    public void UnregisterTimeStopObserver(ITimeStopObserver obs) {
        if(!_timeStopObservers.Contains(obs)) {
            Debug.Log("TimeManager::UnregisterTimeStopObserver() called without provided observer being in _timeStopObservers.");
            return;
        }
        _timeStopObservers.Remove(obs);
    }

    /// <summary>
    /// Returns 0 for a zero duration, which never matches a real id because ids start at 1. E.g. at
    /// day 1, 23:50 with 75 minutes: endingMinute is 125, becomes hour 25 and minute 5, and then
    /// day 2 at 01:05.
    /// </summary>
    public int AddTimeStopEvent(int durationInMinutes) {
        if (durationInMinutes == 0) {
            Debug.Log("TimeManager::AddTimeStopEvent called with 0 minute duration");
            return 0;
        }
        TimeStopEvent newEvent = new TimeStopEvent();
        newEvent.id = CalculateCurrentMaxIdForTimestopEvent();
        newEvent.endingSecond = _second;
        newEvent.endingMinute = _minute + durationInMinutes;
        newEvent.endingHour = _hour24;
        newEvent.endingDay = _day;

        while (newEvent.endingMinute >= 60) {
            newEvent.endingHour++;
            newEvent.endingMinute -= 60;
        }
        while (newEvent.endingHour >= 24) {
            newEvent.endingDay++;
            newEvent.endingHour -= 24;
        }
        _timeStopEvents.Add(newEvent);
        return newEvent.id;
    }

    public void RemoveTimeStopEvent(int timerID) {
        for (int i = 0; i < _timeStopEvents.Count; i++)
        {
            if (_timeStopEvents[i].id == timerID)
            {
                _timeStopEvents.RemoveAt(i);
                return;
            }
        }
        Debug.Log("TimeManager::RemoveTimeStopEvent called with id " + timerID + " but no time stop event with said id found in _timeStopEvents.");
    }

    /// <summary>
    /// Returns 1 for an empty list, else one more than the largest id; e.g. ids {1, 4} give 5, and
    /// an id can be reused once the largest is removed.
    /// </summary>
    private int CalculateCurrentMaxIdForTimestopEvent() {
        int currentMax = 1;
        for(int i = 0; i < _timeStopEvents.Count; ++i) {
            if(_timeStopEvents[i].id >= currentMax) {
                currentMax = _timeStopEvents[i].id + 1;
            }
        }
        return currentMax;
    }

    public TimeManagerSaveData GetSaveData() {
        TimeManagerSaveData data = new TimeManagerSaveData();
        data.day = _day;
        data.shift = _shift;
        data.hour = _hour24;
        data.minute = _minute;
        data.second = _second;
        // The list reference itself is stored, so timers added or removed after this call also
        // show in data.
        data.timeStopEvents = _timeStopEvents;
        return data;
    }

    /// <summary>
    /// Null data leaves the current state unchanged; a null timer list becomes an empty one, and a
    /// non-null list is used directly.
    /// </summary>
    public void LoadDataFromSave(TimeManagerSaveData data) {
        if(data == null) {
            Debug.Log("TimeManager::LoadDataFromSave called with null data param.");
            return;
        }
        _day = data.day;
        _shift = data.shift;
        _hour24 = data.hour;
        _minute = data.minute;
        _second = data.second;
        _previousDay = data.day;
        _previousShift = data.shift;
        _timeStopEvents = data.timeStopEvents;
        if(_timeStopEvents == null) {
            _timeStopEvents = new List<TimeStopEvent>();
        }
    }

    public int GetPreviousDay() {
        return _previousDay;
    }

    public int GetPreviousShift() {
        return _previousShift;
    }

    public void EventStarted(GameEvent startedEvent) {
    }

    public void EventEnded(GameEvent endedEvent) {
    }
}

/// <summary>
/// Serializable snapshot holding the same fields GetSaveData copies out and LoadDataFromSave copies
/// back.
/// </summary>
[System.Serializable]
public class TimeManagerSaveData {
    public int day;
    public int shift;
    public int hour;
    public int minute;
    public float second;
    public List<TimeStopEvent> timeStopEvents = new List<TimeStopEvent>();
}
