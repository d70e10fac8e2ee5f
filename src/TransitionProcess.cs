using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One step of the TransitionManager queue, advanced by its FixedUpdate while it is the head.
/// fadeIn shows its text on the scene's "TransitionText" and darkens the "TransitionImage" to
/// opaque, then holds for waitTime. fadeOut holds the screen as it is for waitTime, then clears the
/// text and fades the image back to transparent. The step is done when its fade and wait are over;
/// TransitionManager then runs its done action.
/// </summary>
public class TransitionProcess
{
    /// <summary>
    /// Seconds a full fade from transparent to opaque, or back, takes.
    /// </summary>
    private const float FadeDuration = 1.0f;

    private TransitionAction _action;
    private float _waitTime;
    private TransitionType _doneAction;
    private string _text;

    private float _timer = 0f;
    private bool _started = false;
    private bool _isDone = false;

    /// <summary>
    /// The image's alpha as this step drives it. It follows the image when there is one, and still
    /// runs without it, so a scene with no transition canvas gets its done actions in time too.
    /// </summary>
    private float _alpha;

    private Image _transitionImage;
    private TMP_Text _transitionText;

    public TransitionProcess(TransitionAction action, float waitTime, TransitionType doneAction, string text)
    {
        _action = action;
        _waitTime = waitTime;
        _doneAction = doneAction;
        _text = text ?? "";
        _alpha = action == TransitionAction.fadeIn ? 0f : 1f;
    }

    /// <summary>
    /// Advances the step by one tick (Time.deltaTime). The scene objects are looked up again when
    /// missing, since a step queued before a scene load runs in the loaded scene.
    /// </summary>
    public void Update()
    {
        if (_isDone)
        {
            return;
        }

        FetchLinks();

        if (!_started)
        {
            _started = true;
            // The fade starts from where the image is, e.g. opaque after TransitionManager fetched
            // it, or transparent after a scene load.
            if (_transitionImage != null)
            {
                _alpha = _transitionImage.color.a;
            }
            if (_action == TransitionAction.fadeIn)
            {
                SetText(_text);
            }
        }

        if (_action == TransitionAction.fadeIn)
        {
            if (_alpha < 1f)
            {
                SetAlpha(_alpha + Time.deltaTime / FadeDuration);
                return;
            }
            // Fully dark: hold for the wait time, then done.
            _timer += Time.deltaTime;
            if (_timer >= _waitTime)
            {
                _isDone = true;
            }
        }
        else
        {
            if (_timer < _waitTime)
            {
                _timer += Time.deltaTime;
                return;
            }
            // Wait over: the text goes at once, the image fades out.
            SetText("");
            if (_alpha > 0f)
            {
                SetAlpha(_alpha - Time.deltaTime / FadeDuration);
                if (_alpha > 0f)
                {
                    return;
                }
            }
            _isDone = true;
        }
    }

    public bool IsDone()
    {
        return _isDone;
    }

    public TransitionType GetDoneAction()
    {
        return _doneAction;
    }

    private void FetchLinks()
    {
        if (_transitionImage == null)
        {
            GameObject image = GameObject.Find("TransitionImage");
            if (image != null)
            {
                _transitionImage = image.GetComponent<Image>();
            }
        }
        if (_transitionText == null)
        {
            GameObject text = GameObject.Find("TransitionText");
            if (text != null)
            {
                _transitionText = text.GetComponent<TMP_Text>();
            }
        }
    }

    private void SetAlpha(float alpha)
    {
        _alpha = Mathf.Clamp01(alpha);
        if (_transitionImage != null)
        {
            Color color = _transitionImage.color;
            color.a = _alpha;
            _transitionImage.color = color;
        }
    }

    private void SetText(string text)
    {
        if (_transitionText != null)
        {
            _transitionText.text = text;
        }
    }
}
