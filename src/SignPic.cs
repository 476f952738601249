/*
 * A picture shown on a symbol. Taps on it are passed to the parent SignInst, or else the parent
 * ArcSignInst, so touching the picture drags the symbol. setPic gives it a sprite and a color with
 * alpha zero. After desPic it waits three seconds, then removes itself once no touches remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SignPic : MonoBehaviour {

	bool dest;

	// Use this for initialization
	void Start () {
		dest = false;
	}
	
	// Update is called once per frame
	void Update () {

        if (Inp.getHitDown(gameObject)) {
            if (GetComponentInParent<SignInst>() != null) {
                GetComponentInParent<SignInst>().tapDown();
            } else if (GetComponentInParent<ArcSignInst>() != null) {
                GetComponentInParent<ArcSignInst>().tapDown();
            }
        }
        if (Inp.getHitUp(gameObject)) {
			if (GetComponentInParent<SignInst>() != null) {
				GetComponentInParent<SignInst>().tapUp();
			} else if (GetComponentInParent<ArcSignInst>() != null) {
				GetComponentInParent<ArcSignInst>().tapUp();
			}
        }

        // Removal is put off while any touch is on screen.
        if (dest && Input.touchCount == 0) {
            Destroy(gameObject);
        }
	}

	public void setPic(Color color, Sprite sig) {
		gameObject.GetComponent<SpriteRenderer>().sprite = sig;
        
        gameObject.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 0);

	}

	public void desPic() {
		StartCoroutine(desPicDel());
	}

	IEnumerator desPicDel() {
		yield return new WaitForSeconds(3);
		dest = true;
	}
}
