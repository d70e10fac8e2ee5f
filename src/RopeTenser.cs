/*
 * Pushes its Rigidbody down once per rendered frame, so the total pull depends on frame rate.
 */
using UnityEngine;

public class RopeTenser : MonoBehaviour
{
    public float force = 10f;
    private void Update()
    {
        GetComponent<Rigidbody>().AddForce(Vector3.down * force);
    }
}
