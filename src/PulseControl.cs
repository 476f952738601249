using UnityEngine;

public class PulseControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // A pulse effect removes itself two seconds after it appears.
        Destroy(gameObject, 2);
	}
	
	// Update is called once per frame
	void Update () {

    }

}
