/*
 * When the ball enters a trigger collider on the Water layer, it spawns an explosion and destroys
 * itself one second later.
 */
using UnityEngine;

public class CannonBall : MonoBehaviour {
    public GameObject explosionPrefab;
    private int waterLayer;
    
    void Awake() {
        waterLayer = LayerMask.NameToLayer("Water");
    }
    
    void OnTriggerEnter(Collider c) {
        if (c.gameObject.layer == waterLayer) {
            // Y is forced to zero, so the explosion appears at height zero rather than at the
            // ball's own height.
            Instantiate(explosionPrefab, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity);
            Destroy(gameObject, 1f);
        }
    }
}
