using UnityEngine;

public class ParticleControl : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Emission scales with the object's x scale, so a twice-as-wide effect emits twice as
        // fast.
        GetComponent<ParticleSystem>().emissionRate *= transform.localScale.x;

        if (PlayerPrefs.GetInt("OptionsGlow") == 1) {
			GetComponent<ParticleSystem>().Clear();
			GetComponent<ParticleSystem>().Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

}
