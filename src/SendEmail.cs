using UnityEngine;

/// <summary>
/// Opens a mail client on tap; the one-pixel rule keeps drags from triggering it.
/// </summary>
public class SendEmail : MonoBehaviour {
	
	// Use this for initialization
	float prespos;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Inp.getHitDown(gameObject)) {
			prespos = Input.mousePosition.y;
		}
		if(Inp.getHitUp(gameObject)) {
			if(Mathf.Abs(prespos-Input.mousePosition.y) < 1.0f) {
				Application.OpenURL("mailto:contact@gamestudio.example");
			}
		}
	}
}
