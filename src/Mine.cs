/*
 * A mine that bobs up and down. When a body with a Rigidbody hits it, the mine kills a boat if the
 * body is one, lets the body move vertically, spawns an explosion and destroys itself.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
    public float floatFrequency = 2;
    public float floatAmplitude = 0.2f;
    public GameObject explosionPrefab;
    private float phase;

    void Awake()
    {
        // A random start phase between 0 and 2 radians keeps different mines from bobbing in step.
        phase = Random.value * 2f;
    }

    public void Update()
    {
        Vector3 pos = transform.position;
        // Y is set outright, not added to, so the mine moves between plus and minus floatAmplitude
        // around height zero.
        pos.y = Mathf.Sin(phase + Time.time * floatFrequency) * floatAmplitude;
        transform.position = pos;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.rigidbody != null)
        {
            var speedBoat = collision.gameObject.GetComponent<BoatGameController>();

            if (speedBoat != null)
            {
                speedBoat.Die();
            }

            // Start falling...
            collision.rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;
            // Spawn some sploshing...
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
            // Delete self...
            Destroy(gameObject);
        }
    }
}
