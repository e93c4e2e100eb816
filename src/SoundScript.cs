using UnityEngine;

/// <summary>
/// Sources are created in Awake and stored in statics. A second instance would overwrite them.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundScript : MonoBehaviour {

    //we create static instances of our audio sources for easy access
    public static AudioSource Item;
    public AudioClip ItemClip;

    public static AudioSource Door;
    public AudioClip DoorClip;

    public static AudioSource WindLoop;
    public AudioClip WindLoopClip;

    public static AudioSource MusicLoop;
    public AudioClip MusicLoopClip;

    // Use this for initialization
    void Awake() {
        //On awake we create each audio source separately
        CreateNewAudio(ref Item, ItemClip, 1f, false,  false);
        CreateNewAudio(ref Door, DoorClip, 1f, false, false);
        // WindLoop loops, and PlayerController drives its volume afterwards.
        CreateNewAudio(ref WindLoop, WindLoopClip, 0.1f, true, true);
        CreateNewAudio(ref MusicLoop, MusicLoopClip, 0.4f, false, true);
    }

    //method to create an audiosource - returns the audiosource and sets instance of it
    public void CreateNewAudio(ref AudioSource source, AudioClip clip, float default_volume, bool auto_play, bool loop) {
        source = gameObject.AddComponent<AudioSource>();   //adds the audiosource component to the game object
        source.loop = loop;                             //sets the audio to loop
        source.volume = default_volume;
        source.playOnAwake = auto_play;
        source.clip = clip;
    }

    //method to play a sound (also edits the pitch)
    public static void PlaySound(AudioSource source) {
        // Calls made before Awake has run find null and do nothing.
        if(source != null) {
            // Each play randomises pitch by ±10% so repeats vary. The pitch stays set on the
            // source.
            source.pitch = Random.Range(0.9f, 1.1f);   //randomises the pitch
            source.Play();                                      //plays sound
        }
    }

}
