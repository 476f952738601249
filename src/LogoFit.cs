using UnityEngine;

public class LogoFit : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Integer division: this shrinks only when the screen is under 500 pixels wide, scaling to
		// width/500.
		if (Screen.width/100 < 5)
		{
			gameObject.transform.localScale = new Vector3(Screen.width/5f/100f, Screen.width/5f/100f, 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
