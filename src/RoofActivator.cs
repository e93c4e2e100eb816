using UnityEngine;

public class RoofActivator : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // The renderer is forced on once at start, then the script disables itself.
        GetComponent<Renderer>().enabled = true;
        enabled = false;
    }
}
