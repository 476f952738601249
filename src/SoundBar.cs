/*
 * A tappable track behind a volume or music handle: pressing moves the handle straight to the
 * pointer's x, clamped to half the track width either side of zero, and releasing makes the handle
 * apply and preview its new value.
 */
using UnityEngine;

public class SoundBar : MonoBehaviour {

	// Use this for initialization
	[SerializeField]
	private GameObject sign;
	private Vector3 pos;
	float width;
	void Start () {
		width = this.GetComponent<SpriteRenderer>().bounds.size.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (Inp.getHitDown(gameObject)) {
			pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			sign.transform.position = new Vector3(Mathf.Clamp(pos.x,-width/2.0f,width/2.0f), sign.transform.position.y, 0);
		}
		if(Inp.getHitUp(gameObject)){
			// SoundSign is checked first, so a handle carrying both would only update sound
			// volume.
			if (sign.GetComponent <SoundSign>() != null) {
				sign.GetComponent <SoundSign>().soundSamp();
			}
			else if (sign.GetComponent <MusicSign>() != null) {
				sign.GetComponent <MusicSign>().soundSamp();
			}
		}
	}
}
