using UnityEngine;

/// <summary>
/// A tube (oxygen, infusion, catheter, cable) hanging between two anchors, spawned from the
/// Resources prefab "RopeBetweenTwoPoints" by the mask and rope managers. It is drawn as a line that
/// follows both anchors every frame and sags while the anchors are closer than the tube is long.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class RopeBetweenTwoPoints : MonoBehaviour
{
    private LineRenderer _lineRenderer;
    private Transform _start;
    private Transform _end;
    private float _length;

    /// <summary>
    /// resolution is the point density along the tube as a fraction of its thickness (1 puts the
    /// points one tube width apart); lengthFactor is the tube's length over the anchors' distance at
    /// this moment (1.3 gives 30 % slack); thickness is the tube's radius. The number of points is
    /// fixed here and the line is not rebuilt afterwards.
    /// </summary>
    public void Initialize(Transform start, Transform end, float resolution, Material material, float lengthFactor, float thickness)
    {
        _lineRenderer = GetComponent<LineRenderer>();
        _start = start;
        _end = end;
        _length = Vector3.Distance(start.position, end.position) * lengthFactor;

        int segments = 1;
        if (thickness > 0f && resolution > 0f)
        {
            segments = Mathf.CeilToInt(_length * resolution / (2f * thickness));
        }
        if (segments < 1)
        {
            segments = 1;
        }

        _lineRenderer.useWorldSpace = true;
        _lineRenderer.positionCount = segments + 1;
        _lineRenderer.startWidth = 2f * thickness;
        _lineRenderer.endWidth = 2f * thickness;
        if (material != null)
        {
            _lineRenderer.material = material;
        }

        Debug.Log("RopeBetweenTwoPoints::Initialize " + start.gameObject.name + " to " + end.gameObject.name + " with " + (segments + 1) + " points");
        UpdatePositions();
    }

    void LateUpdate()
    {
        UpdatePositions();
    }

    /// <summary>
    /// The ends sit on the anchors. The points between hang on a parabola whose sag makes the
    /// curve about as long as the tube; a tube pulled taut is straight.
    /// </summary>
    private void UpdatePositions()
    {
        if (_lineRenderer == null || _start == null || _end == null)
        {
            return;
        }

        Vector3 a = _start.position;
        Vector3 b = _end.position;
        float distance = Vector3.Distance(a, b);
        float sag = _length > distance ? Mathf.Sqrt(3f * distance * (_length - distance) / 8f) : 0f;

        int last = _lineRenderer.positionCount - 1;
        for (int i = 0; i <= last; i++)
        {
            float t = (float)i / last;
            _lineRenderer.SetPosition(i, Vector3.Lerp(a, b, t) + Vector3.down * (4f * sag * t * (1f - t)));
        }
    }
}
