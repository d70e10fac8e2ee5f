using UnityEngine;

/// <summary>
/// The remote of the patient's bed: it beeps when the bed rest is changed.
/// </summary>
public class BedRemote : MonoBehaviour
{
    public AudioSource _soundBeep;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void PlayBeepSound()
    {
        Debug.Log("BedRemote::PlayBeepSound");
        _soundBeep.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
