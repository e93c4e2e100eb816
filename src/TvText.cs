using UnityEngine;

public class TvText : MonoBehaviour {

    Renderer ren;
    float timer;

    // Use this for initialization
    void Start () {
        ren = GetComponent<Renderer>();
    }
	
	// Update is called once per frame
	void Update () {
        // Scrolls the texture vertically at 0.2 UV per second. Accessing .material gives this
        // object its own material instance.
        ren.material.mainTextureOffset = new Vector2(0, timer*0.2f);
        timer += Time.deltaTime;
	}
}
