using UnityEngine;

public class Radio : MonoBehaviour
{
    bool _isOn;

    public AudioSource _soundMusic;
    public AudioSource _soundInterface;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// The interface sound plays on every toggle. _isOn starts false, so the first toggle starts
    /// the music.
    /// </summary>
    public void Toggle()
    {
        _isOn = !_isOn;
        _soundInterface.Play();
        if (_isOn)
        {
            _soundMusic.Play();
        } else
        {
            _soundMusic.Stop();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
