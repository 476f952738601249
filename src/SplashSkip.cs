using UnityEngine;
using System.Collections;

/// <summary>
/// Splash screen that moves on to the menu after five seconds, or at once on escape or a touch.
/// </summary>
public class SplashSkip : MonoBehaviour {

	// Use this for initialization
	[SerializeField]
	private GameObject fade;

	void Start () {
		StartCoroutine(waitLoad());
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey("escape")) {
			Application.LoadLevel("Menu");
		}
		if (Inp.getHitDown(gameObject)) {
			Application.LoadLevel("Menu");
		}
	}
	
	/// <summary>
	/// The timed path fades out, while skipping loads the menu at once.
	/// </summary>
	IEnumerator waitLoad() {
		yield return new WaitForSeconds(5.0f);
		fade.GetComponent<Fadeout>().startFade("Menu");
	}
}
