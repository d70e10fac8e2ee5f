using System.Collections.Generic;

using UnityEngine;

// This singelton handles all the variables that store genaral information about the game state
// Examples include completion of a puzzle, or an amount of a thing collected.
public class GameStateVariableManager : Singleton<GameStateVariableManager> {
    /// <summary>
    /// Guards Initialize so it runs once. Every public accessor checks this first, so calls made
    /// before Start still find all keys.
    /// </summary>
    bool _started = false;

    Dictionary <GameStateVariable, bool> _gameStateVariables = new Dictionary <GameStateVariable, bool>();
    Dictionary <GameStateCounter, int> _gameStateCounters = new Dictionary <GameStateCounter, int>();

    protected GameStateVariableManager () {}

    void Awake () {}

    void Start () {
        if (!_started) {
            Initialize();
        }
    }
    void Update () {}

    public bool GetGameStateVariable (GameStateVariable key) {
        if (!_started) { Initialize(); }
        // Safety if the variable has not been initialized yet
        if (!_gameStateVariables.ContainsKey (key)) {
            Debug.Log ("GameStateVariableManager::GetGameStateVariable() vars does not contain " + key.ToString() + ", returning false");
            return false;
        }
        return _gameStateVariables[key];
    }

    public bool IsGameStateVariableAvailable (GameStateVariable key) {
        if (!_started) { Initialize(); }
        return _gameStateVariables.ContainsKey (key);
    }

    /// <summary>
    /// Has no guard of its own: Dictionary.Add throws on a key already present, so call it only
    /// while _started is false. Every variable starts false and every counter 0.
    /// </summary>
    public void Initialize () {
        foreach (GameStateVariable key in System.Enum.GetValues(typeof(GameStateVariable))) {
            _gameStateVariables.Add (key, false);
        }
        foreach (GameStateCounter key in System.Enum.GetValues(typeof(GameStateCounter))) {
            _gameStateCounters.Add (key, 0);
        }
        _started = true;
    }

    public void SetGameStateVariable (GameStateVariable key, bool state) {
        if (!_started) { Initialize(); }
        // In case it gets called before the vars have been set up
        if (!_gameStateVariables.ContainsKey (key)) {
            Debug.Log ("GameStateVariableManager::SetGameSwitch() vars does not contain " + key.ToString() + ". Cannot set");
            return;
        }

        _gameStateVariables[key] = state;
        Debug.Log ("SWITCHING " + key.ToString() + " TO " + state.ToString());
    }

    public bool IsGameStateCounterAvailable (GameStateCounter key) {
        if (!_started) { Initialize(); }
        return _gameStateCounters.ContainsKey (key);
    }
    public int GetGameStateCounter (GameStateCounter key) {
        if (!_started) { Initialize(); }
        // Safety if the variable has not been initialized yet
        if (!_gameStateCounters.ContainsKey (key)) {
            Debug.Log ("GameStateVariableManager::GetGameStateCounter() counters does not contain " + key.ToString() + ", returning 0.");
            return 0;
        }
        return _gameStateCounters[key];
    }

    public void SetGameStateCounter (GameStateCounter key, int value) {
        if (!_started) { Initialize(); }
        // In case it gets called before the vars have been set up
        if (!_gameStateCounters.ContainsKey (key)) {
            Debug.Log ("GameStateVariableManager::SetGameStateCounter() counters does not contain " + key.ToString() + ". Cannot set");
            return;
        }

        _gameStateCounters[key] = value;
    }

    public void IncrementGameStateCounter (GameStateCounter key) {
        if (!_started) { Initialize(); }
        // In case it gets called before the vars have been set up
        if (!_gameStateCounters.ContainsKey (key)) {
            Debug.Log ("GameStateVariableManager::IncrementGameStateCounter() counters does not contain " + key.ToString() + ". Cannot set");
            return;
        }

        // Counters have no bounds, so repeated decrements can take a counter below zero.
        _gameStateCounters[key]++;
    }

    public void DecrementGameStateCounter (GameStateCounter key) {
        if (!_started) { Initialize(); }
        // In case it gets called before the vars have been set up
        if (!_gameStateCounters.ContainsKey (key)) {
            Debug.Log ("GameStateVariableManager::DecrementGameStateCounter() counters does not contain " + key.ToString() + ". Cannot set");
            return;
        }

        _gameStateCounters[key]--;
    }

     public void AddToGameStateCounter (GameStateCounter key, int value) {
        if (!_started) { Initialize(); }
        // In case it gets called before the vars have been set up
        if (!_gameStateCounters.ContainsKey (key)) {
            Debug.Log ("GameStateVariableManager::AddToGameStateCounter() counters does not contain " + key.ToString() + ". Cannot set");
            return;
        }

        _gameStateCounters[key] += value;
    }

    /// <summary>
    /// Hands out the live dictionaries, not copies, so later game-state changes show up in this
    /// object until it is serialized.
    /// </summary>
    public GameStateManagerSaveData GetSaveData () {
        return new GameStateManagerSaveData () {
            gameStateVariables = _gameStateVariables,
            gameStateCounters = _gameStateCounters
        };
    }

    /// <summary>
    /// Replaces both dictionaries and marks the manager started so Initialize cannot overwrite the
    /// loaded values. Keys absent from the save read as false or 0 and cannot be set.
    /// </summary>
    public void LoadDataFromSave (GameStateManagerSaveData data) {
        _gameStateVariables = data.gameStateVariables;
        _gameStateCounters = data.gameStateCounters;
        _started = true;
    }
}

/// <summary>
/// Serializable so BinaryFormatter can write both dictionaries.
/// </summary>
[System.Serializable]
public class GameStateManagerSaveData {
    public Dictionary <GameStateVariable, bool> gameStateVariables;
    public Dictionary <GameStateCounter, int> gameStateCounters;
}
