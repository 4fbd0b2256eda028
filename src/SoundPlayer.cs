/*
 * Plays the scene's audio through a singleton. Awake loads every asset under Resources/Sounds into
 * a dictionary keyed by name, and the play methods accept only clips whose name is in it. A
 * one-shot sound gets a temporary child object that is destroyed after the clip's length. A
 * looping sound uses either the shared loopSoundSource (empty postfix) or a child object keyed by
 * postfix. A nonzero delay is stored and counted down in Update, then the clip is played on the
 * shared source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance = null;
    public AudioSource oneShotSoundsSource;
    public AudioSource loopSoundSource;              //Use this object plays loop audioclips

    public AudioSource[] sources;                    //Reference to all audiosouce that need to mute.

    /// <summary>
    /// Clip names must be unique under Sounds, because Dictionary.Add throws on a repeated name.
    /// </summary>
    Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Maps each postfix to its looping child object. SortedList.Add throws on a repeated postfix,
    /// so a postfix has to be stopped before it is reused.
    /// </summary>
    SortedList<string, GameObject> loopObjectsList = new SortedList<string, GameObject>();


    bool isSoundMuted = false;

    /// <summary>
    /// Seconds left before the delayed loop starts; canStop marks that such a loop is pending.
    /// </summary>
    private float delayedLoopPlay = 0;
    private float delayedPlay = 0;
    private AudioClip delayedLoopClip;
    private AudioClip delayedClip;
    private bool canStop = false;

    private void Awake()
    {
        Instance = this;
        GetAllSounds();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Counts down only while a delayed loop is pending. At zero it calls PlayLoopSound without
        // delay or postfix, so the clip goes to the shared source, and only if that source is
        // idle.
        if (delayedLoopPlay > 0 && canStop)
        {
            delayedLoopPlay -= Time.deltaTime;
            if (delayedLoopPlay <= 0)
            {
                delayedLoopPlay = 0;
                PlayLoopSound(delayedLoopClip);
            }
        }
    }

    void GetAllSounds()
    {
        Object[] clips = Resources.LoadAll("Sounds");
        if (clips.Length > 0)
        {
            foreach (AudioClip clip in clips)
            {
                sounds.Add(clip.name, clip);
            }
        }
        else
        {
            Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
        }
    }

    ///    <summary> This method plays audioclip once </summary>
    ///     <param name="clip"> The clip to be played </param>
    public void PlaySound(AudioClip clip)
    {

        if (clip)
        {
            // The name lookup only gates the call; the clip passed in is the one played.
            if (sounds.ContainsKey(clip.name))
            {
                CreateOneShotObject(clip, clip.name);
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }

    }
    void CreateOneShotObject(AudioClip clip, string postfix)
    {
        GameObject newOneShotObject = new GameObject();

        newOneShotObject.transform.parent = this.transform;

        AudioSource newAudioSource = newOneShotObject.AddComponent<AudioSource>();

        newOneShotObject.name = "OneShotObject_" + postfix;

        // Each one-shot has its own source, so overlapping sounds don't cut each other off. These
        // sources are not in the sources array, so MuteSounds does not reach them.
        newAudioSource.PlayOneShot(clip);

        // The object is destroyed after clip.length seconds, once the clip has finished.
        Destroy(newOneShotObject, clip.length);
    }

    ///    <summary> This method plays audioclip loop type </summary>
    ///     <param name="clip"> The clip to be played </param> 
    ///     <param name="delay"> This parameter represents timing; after that the song will be played </param>  
    public void PlayLoopSound(AudioClip clip, float delay = 0, string postfix = "")
    {
        if (clip)
        {
            if (sounds.ContainsKey(clip.name))
            {
                if (delay == 0)
                {
                    if (postfix == string.Empty)
                    {
                        // A clip requested while the shared source is already playing is ignored
                        // rather than replacing the current one.
                        if (!loopSoundSource.isPlaying)
                        {
                            loopSoundSource.clip = sounds[clip.name];
                            loopSoundSource.loop = true;
                            loopSoundSource.Play();
                        }
                    }
                    else
                    {
                        CreateLoopObject(clip, postfix);
                    }
                }
                else
                {
                    // A new delayed request overwrites any pending one, and its postfix is
                    // dropped, because Update replays it on the shared source.
                    delayedLoopPlay = delay;
                    delayedLoopClip = clip;
                    canStop = true;
                }
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }


        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }
    void CreateLoopObject(AudioClip clip, string postfix)
    {
        GameObject newLoopObject = new GameObject();

        newLoopObject.transform.parent = this.transform;

        AudioSource newAudioSource = newLoopObject.AddComponent<AudioSource>();

        newLoopObject.name = "LoopSoundObject_" + postfix;
        newAudioSource.clip = sounds[clip.name];
        newAudioSource.loop = true;
        newAudioSource.Play();

        loopObjectsList.Add(postfix, newLoopObject);
    }

    public void StopLoopSound(string postfix = "")
    {
        if (postfix == string.Empty)
        {
            // Clears the shared source completely and also cancels a pending delayed loop.
            loopSoundSource.Stop();
            loopSoundSource.loop = false;
            loopSoundSource.clip = null;
            StopDelayedSound();
        }
        else
        {
            if (loopObjectsList.ContainsKey(postfix))
            {
                // Removing the entry after destroying the object frees the postfix for reuse.
                Destroy(loopObjectsList[postfix].gameObject);
                loopObjectsList.Remove(postfix);
            }
        }
    }

    void StopDelayedSound()
    {
        if (canStop)
        {
            canStop = false;
            delayedLoopPlay = 0;
            delayedLoopClip = null;
        }
    }

    /// Call this methode to mute sound:
    public void MuteSounds(bool flag)
    {
        // Only the sources assigned in the inspector are muted.
        foreach (AudioSource source in sources)
        {
            source.mute = flag;
        }
    }

    /// Call this methode to set pitch for loop sound:
    public void SetLoopPitch(float value)
    {
        loopSoundSource.pitch = value;
    }

    public void SetLoopVolume(float value)
    {
        // Applies to the shared source and to every keyed loop that exists now; loops created
        // later start at their default volume.
        loopSoundSource.volume = value;
        if (loopObjectsList.Count > 0)
        {
            foreach (GameObject loopObject in loopObjectsList.Values)
            {
                loopObject.GetComponent<AudioSource>().volume = value;
            }
        }
    }
}
