using UnityEngine;

/// <summary>
/// Stops its AudioSource once playback has started and then ended.
/// </summary>
public class GameSound : MonoBehaviour
{
    bool _started = false;
    [SerializeField]
    AudioSource _source;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(_source.isPlaying)
        {
            _started = true;
        }
        else
        {
            // _started keeps a source that has not begun yet from being stopped before it plays.
            if(_started)
            {
                _source.Stop();
            }
        }
    }
}
