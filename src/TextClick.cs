/*
 * A menu text button placed from the camera's orthographic extent: x = xmult*size*aspect+xoff, y =
 * ymult*size+yoff. Pressing plays a sound and arms it; releasing after a press starts the fade to
 * the configured scene and sets the circle's Selected animation.
 */
using UnityEngine;

public class TextClick : MonoBehaviour {

	// Use this for initialization
	[SerializeField]
	private string level = string.Empty;
	[SerializeField]
	private GameObject cameraobj;
	[SerializeField]
	private GameObject fade;
	[SerializeField]
	private GameObject circ;
	[SerializeField]
	private AudioClip ting;
	[SerializeField]
	private float xmult;
	[SerializeField]
	private float xoff;
	[SerializeField]
	private float ymult;
	[SerializeField]
	private float yoff;
	Camera cam;
	bool pressed;
	bool fading;
	Vector3 pos;
	float asp;
	float aspold;


	void Start () {
		pressed = false;
		fading = false;
		cam = cameraobj.GetComponent<Camera>();
		asp = cam.aspect;
		aspold = asp;
		pos = new Vector3(xmult*cam.orthographicSize*asp+xoff,ymult*cam.orthographicSize+yoff,0);
		this.gameObject.transform.position = pos;
	}
	
	// Update is called once per frame
	void Update () {
		asp = cam.aspect;
		// When the aspect ratio changes, the scene reloads, so Start runs again with the new
		// aspect: the target scene once a fade has begun, otherwise Menu.
		if(asp!=aspold){
			if (fading) {
				Application.LoadLevel(level);}
			else {
				Application.LoadLevel("Menu");}
		}
		if (Inp.getHitDown(gameObject)) {
			this.GetComponent<AudioSource>().PlayOneShot(ting);
			pressed = true;
		}
		if (Inp.getHitUp(gameObject) && pressed) {
			fading = true;
			fade.GetComponent<Fadeout>().startFade(level);
			circ.GetComponent<Animator>().SetBool("Selected", true);
		}
	}
}
