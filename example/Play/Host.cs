using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valve.VR;
using Valve.VR.InteractionSystem;

// The host's part of Unity: it registers the scenes, loads "title" and runs the commands a person
// would give in the headset, one frame or more each.
public static partial class Host
{
    private static bool _sceneLoaded;

    // dataPath: the data folder, or null for the setting.
    public static void Start(string dataPath)
    {
        EngineHost.Reset(dataPath);
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => _sceneLoaded = true;
        SceneManager.LoadScene("title");
        // The scene loads at the end of the first frame and starts in the second.
        Frame();
    }

    // Runs one command; false for quit.
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        try
        {
            switch (words[0])
            {
                case "key":
                    Input.Press(Enum.Parse<KeyCode>(words[1], true));
                    Frame();
                    break;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    Frame();
                    break;
                case "select":
                    Find(words[1]).GetComponent<TMP_Dropdown>().value = int.Parse(words[2]);
                    Frame();
                    break;
                case "grab":
                    Hand.GetHand(words[2] == "left" ? SteamVR_Input_Sources.LeftHand : SteamVR_Input_Sources.RightHand).AttachObject(Find(words[1]));
                    Frame();
                    break;
                case "release":
                    Hand hand = Hand.HoldingHand(Find(words[1]));
                    if (hand == null)
                    {
                        throw new ArgumentException(words[1] + " is not held");
                    }
                    hand.DetachObject(Find(words[1]));
                    Frame();
                    break;
                case "touch":
                    Touch(Find(words[1]), Find(words[2]));
                    Frame();
                    break;
                case "press":
                    SteamVR_Input_Sources source = words[1] == "left" ? SteamVR_Input_Sources.LeftHand : SteamVR_Input_Sources.RightHand;
                    SteamVR_Actions.default_InteractUI.SetState(source, true);
                    Frame();
                    SteamVR_Actions.default_InteractUI.SetState(source, false);
                    Frame();
                    break;
                case "register":
                    Post(callback => new RegistrationHttpRequest(callback, Word(words, 1), Word(words, 2), Word(words, 3)));
                    break;
                case "login":
                    Post(callback => new AuthentificationHttpRequest(callback, Word(words, 1), Word(words, 2)));
                    break;
                case "texts":
                    foreach (string text in Texts())
                    {
                        Console.WriteLine(text);
                    }
                    break;
                case "toggle":
                    Toggle toggle = Find(words[1]).GetComponent<Toggle>();
                    toggle.isOn = !toggle.isOn;
                    Frame();
                    break;
                case "sounds":
                    foreach (string sound in Sounds())
                    {
                        Console.WriteLine(sound);
                    }
                    break;
                case "scene":
                    OpenScene(words[1]);
                    break;
                case "collide":
                    Collide(Find(words[1]), Find(words[2]));
                    Frame();
                    break;
                case "show":
                    Show(Find(words[1]));
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("Commands: key K, wait S, click OBJECT METHOD [ARG], select OBJECT INDEX, grab OBJECT left|right, release OBJECT, touch OBJECT OTHER, press left|right, toggle OBJECT, register EMAIL NAME PASSWORD, login NAME PASSWORD, texts, sounds, scene NAME, collide OBJECT OTHER, show OBJECT, quit");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException || e is NullReferenceException)
        {
            Console.WriteLine("Cannot run '" + line + "': " + e.Message);
        }
        return true;
    }

    // One frame; when a scene loaded at its end, also the frames in which it starts, as in Unity
    // nothing reaches a scene before its objects' Awake and Start.
    private static void Frame()
    {
        do
        {
            _sceneLoaded = false;
            EngineHost.Frame();
        }
        while (_sceneLoaded);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / Time.FrameLength); i++)
        {
            Frame();
        }
    }

    // What a login form does: hands the request to NetworkManager, at the server the setting
    // NURSING_GAME_SERVER names, and lets frames pass at the pace of real time until the request's
    // callback has printed what it got (the request gives up after 5 s).
    private static void Post(Func<Action<HttpRequest>, HttpRequest> create)
    {
        NetworkManager manager = Singleton<NetworkManager>.Instance;
        manager._serverUrl = Environment.GetEnvironmentVariable("NURSING_GAME_SERVER") ?? manager._serverUrl;
        bool replied = false;
        manager.AddPostRequest(create(request =>
        {
            replied = true;
            string reply = request.IsError() ? "failed: " + request._actualRequest.error : request._actualRequest.downloadHandler.text;
            Console.WriteLine(request._requestType + " reply: " + reply + "; logged in: " + manager._isLoggedIn);
        }));
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        for (int frame = 1; !replied && frame <= Mathf.RoundToInt(6f / Time.FrameLength); frame++)
        {
            Frame();
            int ahead = (int)(frame * Time.FrameLength * 1000) - (int)clock.ElapsedMilliseconds;
            if (!replied && ahead > 0)
            {
                System.Threading.Thread.Sleep(ahead);
            }
        }
    }

    // A missing word is an empty field.
    private static string Word(string[] words, int index)
    {
        return index < words.Length ? words[index] : "";
    }

    // Every active text, with its object's path: the screen.
    public static string[] Texts()
    {
        return UnityEngine.Object.FindObjectsOfType<Component>()
            .Select(c => c is TMP_Text pro ? (c, pro.text) : c is Text text ? (c, text.text) : (null, null))
            .Where(t => t.Item1 != null && ((Behaviour)t.Item1).enabled)
            .Select(t => Path(t.Item1.transform) + ": " + t.Item2?.Replace("\n", "\\n")).ToArray();
    }

    // Every playing sound, with its object's path and its clip's name: what is heard.
    public static string[] Sounds()
    {
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => Path(s.transform) + ": " + s.clip.name).ToArray();
    }

    private static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    // NAME, or NAME[N] for the N-th active object of that name (from 1), such as an answer button.
    private static GameObject Find(string name)
    {
        int index = 1;
        if (name.EndsWith("]") && name.Contains('['))
        {
            index = int.Parse(name.Substring(name.LastIndexOf('[') + 1).TrimEnd(']'));
            name = name.Substring(0, name.LastIndexOf('['));
        }
        GameObject go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).Skip(index - 1).FirstOrDefault();
        if (go == null)
        {
            throw new ArgumentException("no active object " + name);
        }
        return go;
    }

    // OTHER's collider, with its tag, enters OBJECT's trigger: both get OnTriggerEnter with the
    // other's collider, as in Unity.
    private static void Touch(GameObject target, GameObject other)
    {
        Collider otherCollider = other.GetComponent<Collider>();
        if (otherCollider == null)
        {
            throw new ArgumentException(other.name + " has no collider");
        }
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            EngineHost.Send(script, "OnTriggerEnter", otherCollider);
        }
        Collider targetCollider = target.GetComponent<Collider>();
        foreach (MonoBehaviour script in targetCollider == null ? new MonoBehaviour[0] : other.GetComponents<MonoBehaviour>())
        {
            EngineHost.Send(script, "OnTriggerEnter", targetCollider);
        }
    }

    // What a button's onClick does: calls that public method of the component on the named object.
    private static void Click(string objectName, string methodName, string argument)
    {
        foreach (Component component in Find(objectName).GetComponents<Component>())
        {
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (method != null)
            {
                object[] args = argument == null ? new object[0] : new[] { Convert(argument, method.GetParameters()[0].ParameterType) };
                try
                {
                    method.Invoke(component, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                return;
            }
        }
        throw new ArgumentException(objectName + " has no public " + methodName + " taking " + (argument == null ? "nothing" : "one argument"));
    }

    private static object Convert(string value, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, value, true);
        }
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
