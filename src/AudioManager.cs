/*
 * Holds three named lists of AudioTrack objects (background music, general effects and game
 * effects) and plays, stops, pauses and resumes tracks in them by name. Each Set method takes the
 * caller's list and puts its tracks into the right mode: music loops and plays on its own source,
 * while effects do not loop and play as one-shots. PlayBGM stops every other playing or paused
 * music track, while effects are looked up independently and may overlap. The randomized-volume
 * calls clamp and repair their range, draw a volume and pass it to the matching volume overload.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    #region BGMs
    /// <summary>
    /// Starts empty, so a name lookup made before SetBGMs finds nothing and only logs.
    /// </summary>
    private List<AudioTrack> _bgms = new List<AudioTrack>();
    #endregion BGMs

    #region GeneralEffects
    /// <summary>
    /// Filled by SetGeneralEffects; the general-effect play, pause and resume calls search only
    /// this list.
    /// </summary>
    private List<AudioTrack> _generalEffects = new List<AudioTrack>();
    #endregion GeneralEffects

    #region GameEffects
    /// <summary>
    /// Filled by SetGameEffects; the game-effect calls search only this list, apart from the
    /// general one.
    /// </summary>
    private List<AudioTrack> _gameEffects = new List<AudioTrack>();
    #endregion GameEffects

    /// <summary>
    /// Protected so other classes cannot create an instance with new; only this class or a derived
    /// one can call it.
    /// </summary>
    protected AudioManager()
    { }

    #region unity_base_functionality override
    /// <summary>
    /// These Unity message methods are empty, so the class needs no setup or per-frame work.
    /// </summary>
    void Awake()
    { }

    void Start()
    { }

    void Update()
    { }
    #endregion unity_base_functionality override

    // stuff to control background music, i.e. the bgm player
    #region bgms
    public void SetBGMs(List<AudioTrack> bgms)
    {
        // The new list is kept by reference, so later changes by the caller show up here.
        _bgms = bgms;

        // ensure all audio tracks are treated as background music and are looping
        foreach (AudioTrack bgm in _bgms)
        {
            // Clearing the effect flag makes AudioTrack.Play use AudioSource.Play, so a second
            // Play on a playing track is refused instead of overlapping.
            bgm.SetIsEffect(false);
            bgm.SetLoops(true);
        }
    }

    /// <summary>
    /// The loop does not stop at a match, so every track with this name is played; with no match at
    /// all, all music is still stopped and the message is logged.
    /// </summary>
    public void PlayBGM(string audioName)
    {
        bool found = false;
        foreach (AudioTrack bgm in _bgms)
        {
            if (bgm.GetName().Equals(audioName))
            {
                // AudioTrack.Play refuses a music track that is already playing or paused, so such
                // a match keeps playing from where it is, or stays paused.
                bgm.Play();
                found = true;
            }
            else
            {
                // A paused track does not report playing, so it is stopped as well.
                if (bgm.IsPlaying() || bgm.IsPaused())
                {
                    bgm.Stop();
                }
            }
        }
        if (!found)
        {
            Debug.Log("AudioManager::PlayBGM called with parameter " + audioName + " but could not find bgm with the name in the list.");
        }
    }

    public void PlayBGM(string audioName, float volumeScale)
    {
        bool found = false;
        foreach (AudioTrack bgm in _bgms)
        {
            if (bgm.GetName().Equals(audioName))
            {
                // The volume is set before Play, so it changes even when Play refuses a track that
                // is already playing; SetVolume clamps it to 0 to 1.
                bgm.SetVolume(volumeScale);
                bgm.Play();
                found = true;
            }
            else
            {
                if (bgm.IsPlaying() || bgm.IsPaused())
                {
                    bgm.Stop();
                }
            }
        }
        if (!found)
        {
            Debug.Log("AudioManager::PlayBGM called with parameter " + audioName + " but could not find bgm with the name in the list.");
        }
    }

    /// <summary>
    /// Stops only the first playing track. A paused track does not count as playing, so while music
    /// is paused this logs the message and leaves it paused.
    /// </summary>
    public void StopBGM()
    {
        foreach (AudioTrack bgm in _bgms)
        {
            if (bgm.IsPlaying())
            {
                bgm.Stop();
                return;
            }
        }

        Debug.Log("AudioManager::StopBGM called but no bgm is playing.");
    }

    /// <summary>
    /// Pauses only the first playing music track; AudioTrack records the pause so that ResumeBGM
    /// can find it.
    /// </summary>
    public void PauseBGM()
    {
        foreach (AudioTrack bgm in _bgms)
        {
            if (bgm.IsPlaying())
            {
                bgm.Pause();
                return;
            }
        }

        Debug.Log("AudioManager::PauseBGM called but no bgm is playing.");
    }

    /// <summary>
    /// Resumes only the first track flagged as paused, and returns after it.
    /// </summary>
    public void ResumeBGM()
    {
        foreach (AudioTrack bgm in _bgms)
        {
            if (bgm.IsPaused())
            {
                bgm.Resume();
                return;
            }
        }

        Debug.Log("AudioManager::ResumeBGM called but no bgm is paused.");
    }
    #endregion bgms

    // stuff to control general effects, i.e. sfx not associated with game logic
    #region general_effects
    // the supplied sounds should all be effects (i.e. should be played on top any already playing audio rather than over it)
    public void SetGeneralEffects(List<AudioTrack> sounds)
    {
        // Same as SetBGMs: the new list is kept by reference.
        _generalEffects = sounds;

        // ensure all audio tracks are treated as effects and are not looping
        foreach (AudioTrack effect in _generalEffects)
        {
            // The effect flag makes Play use PlayOneShot, so repeated calls overlap instead of
            // being refused while the sound plays.
            effect.SetIsEffect(true);
            effect.SetLoops(false);
        }
    }

    /// <summary>
    /// Returns at the first match, so among tracks that share a name only the first is ever played.
    /// </summary>
    public void PlayGeneralEffect(string audioName)
    {
        foreach (AudioTrack effect in _generalEffects)
        {
            if (effect.GetName().Equals(audioName))
            {
                effect.Play();
                return;
            }
        }
        Debug.Log("AudioManager::PlayGeneralEffect called with parameter " + audioName + " but couldn't find audiotrack with this name in the list.");
    }

    public void PlayGeneralEffect(string audioName, float volumeScale)
    {
        foreach (AudioTrack effect in _generalEffects)
        {
            if (effect.GetName().Equals(audioName))
            {
                // The volume stays on the track's source, so later calls without a volume play at
                // this level too.
                effect.SetVolume(volumeScale);
                effect.Play();
                return;
            }
        }
        Debug.Log("AudioManager::PlayGeneralEffect called with parameter " + audioName + " but couldn't find audiotrack with this name in the list.");
    }

    /// <summary>
    /// Clamps the range to 0 to 1 and widens an empty or reversed range. It then draws a volume and
    /// plays the effect through the volume overload of PlayGeneralEffect.
    /// </summary>
    public void PlayRandomizedVolumeGeneralEffect(string audioSourcePath, float minVolume, float maxVolume)
    {
        if (minVolume < 0.0f)
        {
            Debug.Log("AudioManager::PlayRandomizedVolumeGeneralEffect called with minVolume < 0.");
            minVolume = 0.0f;
        }

        if (maxVolume > 1.0f)
        {
            Debug.Log("AudioManager::PlayRandomizedVolumeGeneralEffect called with maxVolume > 1.0.");
            maxVolume = 1.0f;
        }

        // Example: min 0.8 and max 0.5 give min 0.49, then a draw from 0.49 to 0.5. Min 1.2 and
        // max 1.5 first clamp max to 1, then min becomes 0.99. Max 0.005 sets min to 0.
        if (minVolume >= maxVolume)
        {
            Debug.Log("AudioManager::PlayRandomizedVolumeGeneralEffect called with minVolume > maxVolume.");
            if (maxVolume <= 0.01f)
            {
                minVolume = 0.0f;
            }
            else
            {
                minVolume = maxVolume - 0.01f;
            }
        }
        else if (maxVolume <= minVolume)
        {
            Debug.Log("AudioManager::PlayRandomizedVolumeGeneralEffect called with maxVolume < minVolume.");
            if (minVolume >= 0.99f)
            {
                maxVolume = 1.0f;
            }
            else
            {
                maxVolume = minVolume + 0.01f;
            }
        }

        // The float overload of Random.Range can return either bound.
        float rndVolume = UnityEngine.Random.Range(minVolume, maxVolume);
        PlayGeneralEffect(audioSourcePath, rndVolume);
    }

    /// <summary>
    /// Pauses every playing effect in the list, while PauseBGM pauses only the first match.
    /// </summary>
    public void PauseAllGeneralEffects()
    {
        foreach (AudioTrack effect in _generalEffects)
        {
            if (effect.IsPlaying())
            {
                effect.Pause();
            }
        }
    }

    /// <summary>
    /// Resumes every paused effect; AudioTrack.Resume plays an effect's clip again as a new
    /// one-shot.
    /// </summary>
    public void ResumeAllGeneralEffects()
    {
        foreach (AudioTrack effect in _generalEffects)
        {
            if (effect.IsPaused())
            {
                effect.Resume();
            }
        }
    }
    #endregion general_effects

    // stuff to control game effects, i.e. sfx that are associated with game logic
    #region game_effects
    // the supplied sounds should all be effects (i.e. should be played on top any already playing audio rather than over it)
    public void SetGameEffects(List<AudioTrack> sounds)
    {
        // Same as SetBGMs: the new list is kept by reference.
        _gameEffects = sounds;

        // ensure all audio tracks are treated as effects and are not looping
        foreach (AudioTrack effect in _gameEffects)
        {
            // Same setup as for general effects: these tracks become non-looping one-shots.
            effect.SetIsEffect(true);
            effect.SetLoops(false);
        }
    }

    /// <summary>
    /// Same first-match lookup as PlayGeneralEffect, but over the game-effect list.
    /// </summary>
    public void PlayGameEffect(string audioName)
    {
        foreach (AudioTrack effect in _gameEffects)
        {
            if (effect.GetName().Equals(audioName))
            {
                effect.Play();
                return;
            }
        }
        Debug.Log("AudioManager::PlayGameEffect called with parameter " + audioName + " but couldn't find audiotrack with this name in the list.");
    }

    public void PlayGameEffect(string audioName, float volumeScale)
    {
        foreach (AudioTrack effect in _gameEffects)
        {
            if (effect.GetName().Equals(audioName))
            {
                effect.SetVolume(volumeScale);
                effect.Play();
                return;
            }
        }
        Debug.Log("AudioManager::PlayGameEffect called with parameter " + audioName + " but couldn't find audiotrack with this name in the list.");
    }

    /// <summary>
    /// Same range clamping and repair as PlayRandomizedVolumeGeneralEffect, with the same worked
    /// values.
    /// </summary>
    public void PlayRandomizedVolumeGameEffect(string audioSourcePath, float minVolume, float maxVolume)
    {
        if(minVolume < 0.0f)
        {
            Debug.Log("AudioManager::PlayRandomizedVolumeGameEffect called with minVolume < 0.");
            minVolume = 0.0f;
        }

        if(maxVolume > 1.0f)
        {
            Debug.Log("AudioManager::PlayRandomizedVolumeGameEffect called with maxVolume > 1.0.");
            maxVolume = 1.0f;
        }

        if (minVolume >= maxVolume)
        {
            Debug.Log("AudioManager::PlayRandomizedVolumeGameEffect called with minVolume > maxVolume.");
            if(maxVolume <= 0.01f)
            {
                minVolume = 0.0f;
            }
            else
            {
                minVolume = maxVolume - 0.01f;
            }
        }
        else if (maxVolume <= minVolume)
        {
            Debug.Log("AudioManager::PlayRandomizedVolumeGameEffect called with maxVolume < minVolume.");
            if(minVolume >= 0.99f)
            {
                maxVolume = 1.0f;
            }
            else
            {
                maxVolume = minVolume + 0.01f;
            }
        }

        float rndVolume = UnityEngine.Random.Range(minVolume, maxVolume);
        PlayGameEffect(audioSourcePath, rndVolume);
    }

    /// <summary>
    /// Pauses every playing game effect, not only the first.
    /// </summary>
    public void PauseAllGameEffects()
    {
        foreach (AudioTrack effect in _gameEffects)
        {
            if (effect.IsPlaying())
            {
                effect.Pause();
            }
        }
    }

    /// <summary>
    /// Resumes every game effect flagged as paused.
    /// </summary>
    public void ResumeAllGameEffects()
    {
        foreach (AudioTrack effect in _gameEffects)
        {
            if (effect.IsPaused())
            {
                effect.Resume();
            }
        }
    }
    #endregion game_effects
}
