/*
 * Builds a one-unit rope hanging from this object and hangs the pendulum from its end, half a unit
 * from its attachment point. Then W shortens the rope and S lengthens it by one unit per second
 * held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obi;

public class RuntimeRopeGeneratorUse : MonoBehaviour
{
    public ObiCollider pendulum;
    private RuntimeRopeGenerator rg;
    public IEnumerator Start()
    {
        rg = new RuntimeRopeGenerator();
        yield return rg.MakeRope(transform, Vector3.zero, 1f);
        rg.AddPendulum(pendulum, Vector3.up * 0.5f);
    }

    public void Update()
    {
        if (Input.GetKey(KeyCode.W))
            rg.ChangeRopeLength(-Time.deltaTime);
        if (Input.GetKey(KeyCode.S))
            rg.ChangeRopeLength(Time.deltaTime);
    }
}
