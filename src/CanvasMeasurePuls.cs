using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The progress of taking the pulse, shown at the spot the player touches while PulseSystem counts
/// the 15 s: a radial image that fills from 0 to 1.
/// </summary>
public class CanvasMeasurePuls : MonoBehaviour
{
    public GameObject _canvasObject;
    public Image _imageFill;

    /// <summary>
    /// The canvas follows this transform while it is shown.
    /// </summary>
    private Transform _anchor;

    /// <summary>
    /// A new measurement starts empty.
    /// </summary>
    public void Show(Transform anchor)
    {
        Debug.Log("CanvasMeasurePuls::Show at " + anchor.gameObject.name);
        _anchor = anchor;
        _canvasObject.transform.position = _anchor.position;
        _imageFill.fillAmount = 0f;
        _canvasObject.SetActive(true);
    }

    public void SetFill(float fill)
    {
        _imageFill.fillAmount = Mathf.Clamp01(fill);
    }

    /// <summary>
    /// PulseSystem calls this every frame in which no hand touches, which also hides the canvas
    /// before the first touch; it only acts when the canvas is shown.
    /// </summary>
    public void Hide()
    {
        if (_canvasObject.activeSelf)
        {
            Debug.Log("CanvasMeasurePuls::Hide");
            _canvasObject.SetActive(false);
        }
        _anchor = null;
    }

    void LateUpdate()
    {
        if (_anchor != null && _canvasObject.activeSelf)
        {
            _canvasObject.transform.position = _anchor.position;
        }
    }
}
