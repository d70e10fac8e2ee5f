using UnityEngine;

public class CannonBall : MonoBehaviour {
    public GameObject explosionPrefab;
    private int waterMask;
    
    void Awake() {
        // The layer index is cached once. NameToLayer returns -1 when no "Water" layer exists, and
        // then no hit matches.
        waterMask = LayerMask.NameToLayer("Water");
    }
    
    void OnTriggerEnter(Collider c) {
        var layerMask = c.gameObject.layer;
        if (layerMask == waterMask) {
            // The explosion is placed at y = 0 directly below the ball.
            Instantiate(explosionPrefab, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity);
            // The ball is destroyed after a one-second delay, not at once.
            Destroy(gameObject, 1f);
        }
    }
}
