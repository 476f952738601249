/*
 * A drag slider that wipes saved progress: while held it follows the pointer horizontally within
 * -2 to 2 world units, and on release it snaps back left unless it reached the right end, where it
 * clears and saves the completion list.
 */
using UnityEngine;

public class ResetSigil : MonoBehaviour {
	
	[SerializeField]
	private AudioClip ting;
	[SerializeField]
	private AudioClip glob;
	private bool dragging;
	private Vector3 pos;
	private float width;
	private Vector3 offset;
	// Use this for initialization
	void Start () {
		dragging = false;
		width = 4.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if(dragging) {
			pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this.gameObject.transform.position = new Vector3(Mathf.Clamp(pos.x+offset.x,-width/2.0f,width/2.0f),this.gameObject.transform.position.y,0);
		}
		if(Inp.getHitDown(gameObject)){
			dragging = true;
			this.GetComponent<AudioSource>().PlayOneShot(ting);
			// Offset keeps the grab point under the pointer instead of jumping the centre onto it.
			offset = this.gameObject.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
		if(Inp.getHitUp(gameObject)){
			dragging = false;
			// Threshold is (4-0.1)/2 = 1.95, so the slider must sit within 0.05 of the right end
			// at 2.0 to trigger the reset.
			if(this.gameObject.transform.position.x < (width-0.1)/2.0f){
				this.gameObject.transform.position = new Vector3(-width/2.0f,this.gameObject.transform.position.y,0);
			}
			else {
				this.GetComponent<AudioSource>().PlayOneShot(glob);
				this.gameObject.transform.position = new Vector3(width/2.0f,this.gameObject.transform.position.y,0);
				// Save writes both the cleared completion list and the current sign config.
				SaveLoad.savedGame.clear();
				SaveLoad.Save();
			}
		}
		// When getHitGlob reports false mid-drag, the same snap-or-reset runs as for a hit-up.
		if (dragging && !Inp.getHitGlob()) {
			dragging = false;
			if(this.gameObject.transform.position.x < (width-0.1)/2.0f){
				this.gameObject.transform.position = new Vector3(-width/2.0f,this.gameObject.transform.position.y,0);
			}
			else {
				this.GetComponent<AudioSource>().PlayOneShot(glob);
				this.gameObject.transform.position = new Vector3(width/2.0f,this.gameObject.transform.position.y,0);
				SaveLoad.savedGame.clear();
				SaveLoad.Save();
			}
		}
	}
}
