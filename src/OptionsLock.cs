/*
 * Toggles a screen-orientation lock button whose state lives in PlayerPrefs under OptionsLock: 0
 * for free rotation, 1 for portrait, 2 for landscape, with port choosing which lock this instance
 * owns. It shows full opacity while its own lock is active. A tap either releases the lock or sets
 * this button's orientation and dims the paired other button.
 */
using UnityEngine;

public class OptionsLock : MonoBehaviour {

	// Use this for initialization

	[SerializeField]
	private GameObject other;
	float prespos;
	private int opt;

	[SerializeField]
	private bool port = true;

	void Start () {
		opt = PlayerPrefs.GetInt("OptionsLock");
		if ((opt == 1 && port) || (opt == 2 && !port)){
			this.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
		else {
			this.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,0.33f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Inp.getHitDown(gameObject)) {
			prespos = Input.mousePosition.y;
		}
		if(Inp.getHitUp(gameObject)) {
			// Moving a pixel or more vertically between press and release counts as a scroll, not
			// a tap.
			if(Mathf.Abs(prespos-Input.mousePosition.y) < 1.0f) {
				opt = PlayerPrefs.GetInt("OptionsLock");
				if ((opt == 1 && port) || (opt == 2 && !port)){
					opt = 0;
					this.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,0.33f);
					Screen.orientation = ScreenOrientation.AutoRotation;
				}
				else {
					if (port){
						opt = 1;
						Screen.orientation = ScreenOrientation.Portrait;
					}
					else {
						opt = 2;
						Screen.orientation = ScreenOrientation.LandscapeRight;
					}
					this.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,1.0f);
					other.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,0.33f);
				}
				PlayerPrefs.SetInt("OptionsLock", opt);
			}
		}
	}
}
