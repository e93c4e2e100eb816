/*
 * Starts the source's playback each time the object is enabled and pauses it on disable. A missing
 * source is ignored.
 */
using UnityEngine;

public class RadioPlayWithPause : MonoBehaviour {

    public AudioSource source;

    void OnEnable() {
        if (source != null) {
            source.Play();
        }
    }

    public void OnDisable() {
        if (source != null) {
            source.Pause();
        }
    }
}
