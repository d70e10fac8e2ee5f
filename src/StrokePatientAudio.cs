using UnityEngine;

public class StrokePatientAudio : MonoBehaviour
{
    public Animator _animator;
    public AudioSource _audioSource;

    public AudioClip _clipCoughing;
    public AudioClip _clipBreathing;

    AnimatorClipInfo[] _currentClipInfo;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Only layer 0 is read; this assumes at least one clip is playing there, or index 0
        // throws.
        _currentClipInfo = _animator.GetCurrentAnimatorClipInfo(0); //this is an array btw

        // Swaps the clip only when it changes, so Play is not restarted every frame. If the source
        // starts with neither clip assigned, no swap ever happens.
        if (_currentClipInfo[0].clip.name.Contains("cough"))
        {
            if (_audioSource.clip == _clipBreathing)
            {
                _audioSource.clip = _clipCoughing;
                _audioSource.Play();
            }
        }
        else
        {
            if (_audioSource.clip == _clipCoughing)
            {
                _audioSource.clip = _clipBreathing;
                _audioSource.Play();
            }

        }
    }
}
