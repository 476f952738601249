using UnityEngine;

public class GotoSplash : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		// The object removes itself as soon as it is created, so anything else on it never gets an
		// Update.
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
