/*
 * Each physics step, applies a force at this point against its sideways velocity on the parent
 * Rigidbody, scaled by intensity.
 */
using UnityEngine;

public class Rudder : MonoBehaviour {
    public float intensity = 2f;
    private Rigidbody rb;

    void Awake() {
        rb = GetComponentInParent<Rigidbody>();
    }

    void FixedUpdate() {
        var vel = rb.GetPointVelocity(transform.position);
        // For example, a sideways speed of 3 with intensity 2 gives a force of 6 in the opposite
        // direction.
        var drag = -transform.right * Vector3.Dot(vel, transform.right) * intensity;
        rb.AddForceAtPosition(drag, transform.position);
    }
}
