// Stand-in for the sailing sample's game controller, which src lacks: written from its callers, a
// mine (Die) and the finish line (Finish). It sits on the boat, with its Rigidbody, and logs the end.
using UnityEngine;

public class BoatGameController : MonoBehaviour
{
    public void Die()
    {
        Debug.Log("BoatGameController::Die " + name);
    }

    public void Finish()
    {
        Debug.Log("BoatGameController::Finish " + name);
    }
}
