/*
 * Moves its Rigidbody in the screen plane with WASD, at a fixed acceleration whatever the key mix.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class WrapRopePlayerController : MonoBehaviour
{
    public float acceleration = 50f;

    Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        Vector3 inputDir = Vector3.zero;
        if (Input.GetKey(KeyCode.W))
            inputDir += Vector3.up * acceleration;
        if (Input.GetKey(KeyCode.A))
            inputDir += Vector3.left * acceleration;
        if (Input.GetKey(KeyCode.S))
            inputDir += Vector3.down * acceleration;
        if (Input.GetKey(KeyCode.D))
            inputDir +=Vector3.right * acceleration;
        // Normalizing throws away the scaled sums, so only direction counts. W plus D gives a unit
        // diagonal times acceleration, the same push as one key, and opposite keys cancel to zero.
        rb.AddForce(inputDir.normalized * acceleration, ForceMode.Acceleration);
    }
}
