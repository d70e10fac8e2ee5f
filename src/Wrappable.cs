using UnityEngine;

public class Wrappable : MonoBehaviour
{
    bool wrapped = false;
    public Color normalColor = new Color(0.2f, 0.2f, 0.8f);
    public Color wrappedColor = new Color(0.9f, 0.9f, 0.2f);
    Material localMaterial;

    /// <summary>
    /// Reading .material gives this renderer its own material copy, so recolouring leaves other
    /// objects untouched.
    /// </summary>
    public void Awake()
    {
        localMaterial = GetComponent<MeshRenderer>().material;
    }

    /// <summary>
    /// The per-renderer material copy is not freed with the object, so it is destroyed here.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(localMaterial);
    }

    public void Reset()
    {
        wrapped = false;
        // The editor sends Reset when the component is added, before any Awake has made the copy.
        if (localMaterial != null)
            localMaterial.color = normalColor;
    }

    public void SetWrapped()
    {
        wrapped = true;
        localMaterial.color = wrappedColor;
    }

    public bool IsWrapped()
    {
        return wrapped;
    }
}
