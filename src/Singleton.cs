using UnityEngine;

/// <summary>
/// Base of the game's managers. Instance gives the live instance in the scene, else creates a
/// GameObject named after the type that carries it and is kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
                if (_instance == null)
                {
                    // Named before the component is added, so its Awake and others can find it by name.
                    GameObject singleton = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(singleton);
                    _instance = singleton.AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
