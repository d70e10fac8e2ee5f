/*
 * Plays sounds loaded by name from Resources. Voice lines go through the single AudioSource and
 * replace whatever it was playing, while general sounds are prefabs that are instantiated on their
 * own.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource audioSource;
    
    // Use this for initialization
    void Start () {
    }
	
    // Update is called once per frame
    void Update () {
		
    }

    public void PlayVoiceFileSound(string dialogueKey)
    {
        AudioClip clip = 
            Resources.Load<AudioClip> (
                FilePathHelper.GetVoiceFileDirectory() + 
                dialogueKey);
        
               
        // Stopping comes before the null check, so a key with no clip still silences the previous
        // line.
        audioSource.Stop();
        
        if (clip != null)
        {
            audioSource.clip = clip;
            audioSource.Play();
        }
        else
        {
            Debug.Log(
                "AudioVoiceManager::PlayKey called without finding file for key: " + 
                dialogueKey);
        }
    }

    public void StopCurrentPlayingSound()
    {
        audioSource.Stop();   
    }

    public void PlayGenericSoundObject(string soundName)
    {
        Object prefab = Resources.Load(FilePathHelper.GetGeneralSoundDirectory() + soundName);

        if (prefab == null)
        {
            Debug.Log("Cannot play sound " + soundName + " as it doesnt exist in Resources/Sounds/");
            return;
        }

        // The new instance is not kept, so this class cannot stop it later.
        Instantiate(prefab);
    }
   
}
