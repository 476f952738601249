/*
 * A draggable volume handle whose x position on the line maps linearly to a 0 to 1 volume stored
 * under VolumeS, defaulting to 1 on first run. Dragging moves it, and release applies, saves and
 * previews the value.
 */
using UnityEngine;

public class SoundSign : MonoBehaviour {

	// Use this for initialization
	[SerializeField]
	private AudioClip glob;
	[SerializeField]
	private GameObject Line;
	private bool dragging;
	private Vector3 pos;
	float width;
	Vector3 offset;
	void Start () {
		dragging = false;
		width = this.Line.GetComponent<SpriteRenderer>().bounds.size.x;
		if(!PlayerPrefs.HasKey("VolumeS")){
			PlayerPrefs.SetFloat("VolumeS", 1.0f);
		}
		this.gameObject.transform.position = new Vector3((PlayerPrefs.GetFloat("VolumeS")-0.5f)*width,this.gameObject.transform.position.y,0);
	}
	
	// Update is called once per frame
	void Update () {
		if(dragging) {
			pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this.gameObject.transform.position = new Vector3(Mathf.Clamp(pos.x+offset.x,-width/2.0f,width/2.0f),this.gameObject.transform.position.y,0);
		}
		if(Inp.getHitDown(gameObject)){
			dragging = true;
			offset = this.gameObject.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
		if(Inp.getHitUp(gameObject)){
			dragging = false;
			soundSamp();
		}
		// When getHitGlob reports false mid-drag, the value is applied as on a hit-up.
		if (dragging && !Inp.getHitGlob()) {
			dragging = false;
			soundSamp();
		}
	}

	public void soundSamp(){
		// Inverse of the Start mapping: x of -width/2 gives 0 and width/2 gives 1, matching the
		// clamp in Update.
		AudioListener.volume = this.gameObject.transform.position.x/width+0.5f;
		PlayerPrefs.SetFloat("VolumeS", this.gameObject.transform.position.x/width+0.5f);
		this.GetComponent<AudioSource>().PlayOneShot(glob);
	}
}
