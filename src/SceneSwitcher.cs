/*
 * Loads scenes asynchronously, one switch at a time, and exposes the current scene, a 0 to 100
 * progress value and an error flag. SwitchToScene sets _switchInProgress, raises the
 * scene-about-to-switch event, then starts a coroutine that can load the loading scene before the
 * target. LoadScene maps the SceneName to a scene name string, updates progress each frame and
 * clears the flag when its load completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitcher : Singleton<SceneSwitcher> {
    [SerializeField]
    SceneName _currentScene;
    bool _displayLoadScene;
    float _loadingProgress;

    bool _isSceneError;

    bool _switchInProgress;

    protected SceneSwitcher () {}

    void Awake () {
        _displayLoadScene = false;
    }

    // Start is called before the first frame update
    void Start () {}

    // Update is called once per frame
    void Update () {}



    // External Interfaces

    public SceneName GetCurrentScene () { return _currentScene; }
    public float GetLoadingProgress () { return _loadingProgress; }

    public bool IsSceneError () { return _isSceneError; }

    public void SwitchToScene (SceneName targetScene) {
        // Rejects overlapping requests, and the flag is cleared at the end of LoadScene.
        if (_switchInProgress) {
            Debug.Log("SceneSwitcher::SwitchToScene called with targetScene: " + targetScene.ToString() + " but switch is already in Progress. Cannot switch while already switching.");
            return;
        }

        _switchInProgress = true;

        // Raised before the load starts, while the current scene is still active.
        Singleton<EventManager>.Instance.StartEvent(GameEvent.gameManagement_sceneAboutToSwitch);
        StartCoroutine(LoadScenesInOrder(targetScene));
    }


    IEnumerator LoadScenesInOrder (SceneName targetScene) {
        if (_displayLoadScene) {
            yield return StartCoroutine(LoadScene(SceneName.loading));
        }

        yield return StartCoroutine(LoadScene(targetScene));
    }

    IEnumerator LoadScene (SceneName targetScene) {
        // Set before loading starts, so GetCurrentScene reports the target during the load.
        _currentScene = targetScene;
        _isSceneError = false;
        AsyncOperation asyncScene;
        switch (targetScene) {
            case SceneName.splashScreen:
                asyncScene = SceneManager.LoadSceneAsync("SplashScreenScene");
                break;
            case SceneName.mainMenu:
                asyncScene = SceneManager.LoadSceneAsync("MainMenuScene");
                break;
            case SceneName.loading:
                asyncScene = SceneManager.LoadSceneAsync("LoadingScene");
                break;
            case SceneName.debug:
                asyncScene = SceneManager.LoadSceneAsync("DebugScene");
                break;
            case SceneName.genericTesting:
                asyncScene = SceneManager.LoadSceneAsync("Test2");
                break;
            default:
                Debug.Log("SceneManager::SwitchScene called with unknown or unimplemented target parameter. Target param is: " + targetScene.ToString());
                _isSceneError = true;
                // An unmapped SceneName falls back to the main menu with the error flag set.
                _currentScene = SceneName.mainMenu;
                asyncScene = SceneManager.LoadSceneAsync("MainMenuScene");
                break;
        }

        if (asyncScene == null) {
            yield return null;
        }
        else {
            while (!asyncScene.isDone) {
                // Unity reports progress only up to 0.9 before activation, so the value is
                // rescaled: progress 0.45 gives 50, and 0.9 or more gives 100.
                _loadingProgress = Mathf.Clamp01(asyncScene.progress / 0.9f) * 100;
                if (asyncScene.progress >= 0.9f) {
                    // Allows activation once loading reaches 0.9, so the operation can finish and
                    // isDone turns true.
                    asyncScene.allowSceneActivation = true;
                }
                yield return null;
            }
        }

        _switchInProgress = false;
    }
}
