/*
 * Wraps one Unity AudioSource with a name, an effect flag and its own pause flag. It guards play,
 * stop, pause and resume, so a call made in the wrong state is logged and ignored. Effects play
 * through PlayOneShot and may overlap, while other tracks play the source itself and are not
 * restarted while playing.
 */
using UnityEngine;

[System.Serializable]
public class AudioTrack : MonoBehaviour
{
    [SerializeField]
    private string _name = "";
    [SerializeField]
    private bool _isEffect = true;

    public AudioSource _source;

    /// <summary>
    /// Kept separately because AudioSource.isPlaying reads false while paused; Pause sets it, and
    /// Resume and Stop clear it.
    /// </summary>
    private bool _isPaused;

    // c tor is implicitly defined

    // unity_base_functionality
    private void Awake()
    { }

    private void Start()
    { }

    private void Update()
    { }

    // getters, setters
    public string GetName()
    {
        return _name;
    }

    public bool IsPlaying()
    {
        return _source.isPlaying;
    }

    public bool IsPaused()
    {
        return _isPaused;
    }

    public void SetIsEffect(bool isEffect)
    {
        _isEffect = isEffect;
    }

    public bool IsEffect()
    {
        return _isEffect;
    }

    public void SetLoops(bool loops)
    {
        _source.loop = loops;
    }

    public bool Loops()
    {
        return _source.loop;
    }

    public void SetVolume(float volume)
    {
        // Clamps to 0 to 1 with a log: 1.5 becomes 1.0 and -0.2 becomes 0.
        if (volume > 1.0f)
        {
            Debug.Log("AudioTrack::SetVolume called at name " + _name + " with the volume > 1.0f.");
            volume = 1.0f;
        }
        else if (volume < 0.0f)
        {
            Debug.Log("AudioTrack::SetVolume called at name " + _name + " with the volume < 0.0f.");
            volume = 0.0f;
        }

        _source.volume = volume;
        return;
    }

    // some common audio functionality
    public void Play()
    {
        // Only non-effects are refused while playing; a paused track is refused either way and
        // must go through Resume.
        if (_source.isPlaying && !_isEffect)
        {
            Debug.Log("AudioTrack::Play called at name " + _name + " with the source playing already.");
            return;
        }

        if (_isPaused)
        {
            Debug.Log("AudioTrack::Play called at name " + _name + " with the source paused. Use Resume() instead.");
            return;
        }

        PlayOrPlayOneShot();
        return;
    }

    public void Stop()
    {
        // A paused track also counts here, so Stop can end a pause and clear the flag.
        if (_source.isPlaying || _isPaused)
        {
            _isPaused = false;
            _source.Stop();
            return;
        }

        Debug.Log("AudioTrack::Stop called at name " + _name + " without the source playing.");
        return;
    }

    public void Pause()
    {
        if (!_source.isPlaying)
        {
            Debug.Log("AudioTrack::Pause called at name " + _name + " without the source playing.");
            return;
        }

        if (_isPaused)
        {
            Debug.Log("AudioTrack::Pause called at name " + _name + " with the track already being paused.");
            return;
        }

        _isPaused = true;
        _source.Pause();
        return;
    }

    public void Resume()
    {
        if (!_isPaused)
        {
            Debug.Log("AudioTrack::Resume called at name " + _name + " without the source paused.");
            return;
        }

        _isPaused = false;
        // Uses the same path as Play, so for an effect this starts a new one-shot of the clip.
        PlayOrPlayOneShot();
        return;
    }

    private void PlayOrPlayOneShot()
    {
        if (_isEffect)
        {
            _source.PlayOneShot(_source.clip);
            return;
        }

        _source.Play();
        return;
    }
}
