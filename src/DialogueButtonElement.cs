/*
 * Wraps a dialogue UI button and its legacy Text label together with a string key. Awake finds the
 * SoundManager by object name so Clicked can play the button sound. Start re-reads the Button from
 * the same GameObject, replacing any inspector value, while the label must come from the
 * inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueButtonElement : MonoBehaviour
{
    public Text _text;
    public string _key;

    SoundManager _soundManager;

    public Button _button;

    private void Awake()
    {
        GameObject tempSound = GameObject.Find("SoundManager");
        if (tempSound == null)
        {
            Debug.Log("DialogueButtonElement::Awake() could not find Sound Manager Object");
            _soundManager = null;
        }
        else
        {
            _soundManager = tempSound.GetComponent<SoundManager>();

            if (_soundManager == null)
            {
                Debug.Log("DialogueButtonElement::Awake() could not find Sound Manager Component.");
            }
        }
    }

    void Start()
    {
        _button = gameObject.GetComponent<Button>();
        if (_button == null)
        {
            Debug.Log("DialogueButtonElement::Start() Cannot get _button component from gameObject");
        }

        if (_text == null)
        {
            Debug.Log("DialogueButtonElement::Start() Cannot get _text component from gameObject");
        }
    }

    void Update()
    {
        
    }

    public void SetInteractable(bool interactable)
    {
        _button.interactable = interactable;
    }

    /// <summary>
    /// Disabling the Button component stops it reacting to clicks while the label stays visible in
    /// normal style.
    /// </summary>
    public void BecomeTextElement()
    {
        _text.fontStyle = FontStyle.Normal;
        _button.enabled = false;
    }

    public void Clicked()
    {
        // Without a SoundManager found in Awake the click plays no sound.
        if (_soundManager != null)
        {
            _soundManager.PlayGenericSoundObject("SoundButton");
        }
    }

    /// <summary>
    /// A missing key is only logged; the stored value, possibly null, is returned as is.
    /// </summary>
    public string GetKey()
    {
        if(string.IsNullOrEmpty(_key))
        {
            Debug.Log("DialogueButtonElement::GetKey() _key doesn't seem to be set yet. Returning an empty string");
        }

        return _key;
    }

    /// <summary>
    /// Null or empty input is rejected, so once a key is set it cannot be cleared through this
    /// method.
    /// </summary>
    public void SetKey(string str)
    {
        if(string.IsNullOrEmpty(str))
        {
            Debug.Log("DialogueButtonElement::SetKey() parameter str is null or empty. Cannot set _key");
            return;
        }

        _key = str;
    }
}
