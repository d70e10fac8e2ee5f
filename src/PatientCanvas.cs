using UnityEngine;

public class PatientCanvas : MonoBehaviour {
    // Start is called before the first frame update
    void Start()
    {
        // Deactivating hides the panel; Start never reruns when it is reactivated later.
        gameObject.transform.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
