/*
 * When any collider belonging to a boat enters this trigger, that boat's Finish method is called.
 */
using UnityEngine;

public class BoatFinishLine : MonoBehaviour
{
    void OnTriggerEnter(Collider c) {
        var speedBoat = c.GetComponentInParent<BoatGameController>();
        if (speedBoat != null) {
            speedBoat.Finish();
        }
    }
}
