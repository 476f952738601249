/*
 * Controls the level camera. One finger swipes with momentum, two fingers pinch-zoom around their
 * midpoint, and a quick second touch near the first toggles zoom. A finger near a screen edge
 * while dragging scrolls toward that edge. All movement is clamped to mid ± span, and setSpan also
 * fixes lerpSizeEnd, the fitted size that the zoom limits build on. setFreeze starts a
 * three-second glide toward the values from setPreMid and setPreSpan, and during the glide touch
 * input is ignored.
 */
using UnityEngine;
using System.Collections;

public class CamMove : MonoBehaviour {
	[SerializeField]
	private GameObject backobj;

	public float asp;
	private float moveForce = 1.5f;
	private float edmoveForce = 0.07f;
	private Vector3 mpos1;
	private Vector3 dmpos;
	private Vector3 mpos2;
	private Vector2 tappos;
	private bool held;
	private bool held2;
	private float fricfact = 0.8f;
	public bool freeze=false;

	private Vector3 lerpPosStart;
	private Vector3 lerpPosPreEnd;
	private float lerpSizeStart;
	private float lerpSizeEnd;
	private float lerpSizePreEnd;
	private float lerptimeStart;
	private float lerptimeDur=3f;
	private float lerpfactor;
	public Vector2 span;
	public Vector2 prespan;
	public Vector2 mid;
	public Vector2 premid;
	private bool tapped;
	private Vector2 moment;
	private float edge = 0.05f;
	/// <summary>
	/// Replaced in Start by 2% of screen width plus height, in pixels, so 1080+1920 gives 60.
	/// </summary>
	private float tapsens = 0.05f;
	private float touchDeltaMagOld;
	private float touchDeltaMag;
	public bool dragging;
	public GameObject sig;
	public float zoomSpeed = 1f;

	/// <summary>
	/// The lowest size for pinch and tap zoom. setSpan and setSpanSilent lower it to the fitted
	/// size when that size is smaller.
	/// </summary>
	private float minZoom=5f;

	// Use this for initialization
	void Start () 
	{
		asp = gameObject.GetComponent<Camera> ().aspect;
		held = false;
		held2 = false;
		freeze = false;
		tapped = false;
		moment = new Vector2 (0, 0);
		tapsens = 0.02f*(Screen.height + Screen.width);
	}

	// Update is called once per frame
	void Update ()
	{
		asp = gameObject.GetComponent<Camera> ().aspect;
		if (freeze)//this is automated lerp movement
		{
			lerpfactor = (Time.time - lerptimeStart)/lerptimeDur;
			transform.position = new Vector3 (Mathf.Lerp (lerpPosStart.x, lerpPosPreEnd.x, lerpfactor), 
				Mathf.Lerp (lerpPosStart.y, lerpPosPreEnd.y, lerpfactor), -10);
			// The size glides to 1.2 times the pre-span fit, leaving a margin around the pre-span.
			// Mathf.Lerp holds the end values once lerpfactor passes 1.
			gameObject.GetComponent<Camera>().orthographicSize = Mathf.Lerp(lerpSizeStart, lerpSizePreEnd*1.2f, lerpfactor);
		}
		if (Input.touchCount == 2 && !freeze) //zoom
		{
			Touch t0 = Input.GetTouch(0);
			Touch t1 = Input.GetTouch(1);
			Vector2 t0p = gameObject.GetComponent<Camera> ().ScreenToWorldPoint (t0.position);
			Vector2 t1p = gameObject.GetComponent<Camera> ().ScreenToWorldPoint (t1.position);
			touchDeltaMag = (t0p - t1p).magnitude;
			// touchDeltaMagOld is captured only on the first two-finger frame, so factor compares
			// against the finger distance at the start of the pinch, not the previous frame.
			if (held2)
			{
				// Positive when the fingers move closer (zoom out) and negative when they move
				// apart. A start of 4 and now 3 gives 0.25 and size/0.75, while a start of 4 and
				// now 5 gives -0.25 and size*0.75. A factor of exactly 0.01 changes nothing.
				float factor = (touchDeltaMagOld - touchDeltaMag)/touchDeltaMagOld;
				if (factor > 0.01f) {
					Vector2 pinchMid = (t0.position+t1.position)/2;
					float lastOrtho = gameObject.GetComponent<Camera>().orthographicSize;
					// The world point under the pinch midpoint before resizing. The camera is then
					// shifted by its change so the point stays under the fingers.
					Vector3 newTouchpos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(pinchMid.x, pinchMid.y, 0));
					if (asp < 1f) {
						gameObject.GetComponent<Camera>().orthographicSize = Mathf.Clamp(lastOrtho / (1f-factor), minZoom, 2f*lerpSizeEnd);
					} else {
						gameObject.GetComponent<Camera>().orthographicSize = Mathf.Clamp(lastOrtho / (1f-factor), minZoom/asp, 2f*lerpSizeEnd);
					}

					Vector3 newMovepos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(pinchMid.x, pinchMid.y, -10));
					gameObject.transform.position = new Vector3(Mathf.Clamp(gameObject.transform.position.x + (newTouchpos.x - newMovepos.x), mid.x-span.x, mid.x+span.x),
						Mathf.Clamp(gameObject.transform.position.y + (newTouchpos.y - newMovepos.y), mid.y - span.y, mid.y+span.y), -10);

				} else if (factor < 0.01f) {
					Vector2 pinchMid = (t0.position+t1.position)/2;
					float lastOrtho = gameObject.GetComponent<Camera>().orthographicSize;
					Vector3 newTouchpos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(pinchMid.x, pinchMid.y, 0));

					gameObject.GetComponent<Camera>().orthographicSize = Mathf.Clamp(lastOrtho * (1f+factor), minZoom, 2f*lerpSizeEnd);
					Vector3 newMovepos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(pinchMid.x, pinchMid.y, -10));
					gameObject.transform.position = new Vector3(Mathf.Clamp(gameObject.transform.position.x + (newTouchpos.x - newMovepos.x), mid.x-span.x, mid.x+span.x),
						Mathf.Clamp(gameObject.transform.position.y + (newTouchpos.y - newMovepos.y), mid.y - span.y, mid.y+span.y), -10);
				}
			}
			else {
				held2 = true;
				touchDeltaMagOld = touchDeltaMag;
			}
		} else {
			held2 = false;
		}
		// tapped stays true for 0.35 s after a touch begins, and held is false only on a touch's
		// first frame. So this fires on a second touch that starts in that window within tapsens
		// pixels of the first, unless it hits backobj.
		if (tapped && Input.touchCount == 1 && !freeze && !held && !dragging) {//presumed tap
			Touch t = Input.GetTouch(0);
			Vector2 newpos = t.position;
			if ((tappos - newpos).magnitude < tapsens && !Inp.getHitDown(backobj)) 
			{//tap
				Vector3 newTouchpos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(newpos.x, newpos.y, 0));
				// Toggles zoom: a view above 85% of the fitted size zooms in to 0.3 of it, and any
				// other view zooms out to 1.2 of it. With lerpSizeEnd 10 and minZoom 5, size 10
				// goes to 5, then 12, then 5 again.
				if (gameObject.GetComponent<Camera>().orthographicSize > 0.85f*lerpSizeEnd && !Mathf.Approximately(gameObject.GetComponent<Camera>().orthographicSize, minZoom)) {
					gameObject.GetComponent<Camera>().orthographicSize = Mathf.Clamp(0.3f*lerpSizeEnd, minZoom, 15);
				} else if (asp < 1f){
					gameObject.GetComponent<Camera>().orthographicSize = Mathf.Clamp(1.2f*lerpSizeEnd, minZoom, 15);
				} else {
					gameObject.GetComponent<Camera>().orthographicSize = Mathf.Clamp(1.2f*lerpSizeEnd, minZoom/asp, 15);
				}


				Vector3 newMovepos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(newpos.x, newpos.y, -10));
				transform.position = new Vector3(Mathf.Clamp(transform.position.x + (newTouchpos.x - newMovepos.x), mid.x-span.x, mid.x+span.x),
					Mathf.Clamp(transform.position.y + (newTouchpos.y - newMovepos.y), mid.y-span.y, mid.y+span.y), -10);
			}
		}
		// Momentum decays by 0.8 and is applied before this frame's swipe input, so force added
		// below moves the camera on the next frame.
		moment = moment * fricfact;
		gameObject.transform.position = new Vector3 (Mathf.Clamp(transform.position.x+moment.x, mid.x-span.x, mid.x+span.x),
			Mathf.Clamp(transform.position.y+moment.y, mid.y - span.y, mid.y+span.y),
			-10);
		if (Input.touchCount == 1 && !dragging && !freeze) {//swipeinput
			try {
				Touch[] myTouches = Input.touches;
				Touch t0 = myTouches [0];
				if (held) {
					mpos1 = gameObject.GetComponent <Camera> ().ScreenToWorldPoint (t0.position);
					// Force is proportional to the distance from where the touch began, not to the
					// per-frame movement.
					moment = moment + new Vector2 (Time.deltaTime * moveForce * (mpos2.x - mpos1.x), Time.deltaTime * moveForce * (mpos2.y - mpos1.y));
				} else {
					mpos2 = gameObject.GetComponent<Camera> ().ScreenToWorldPoint (t0.position);
					StartCoroutine (startTap ());
				}
				held = true;
			} catch (System.Exception) {
			}
		} else if (held) {
			held = false;
		}
		if (dragging && !freeze) {//egde scrolling
			try {
				Touch t0 = Input.GetTouch (0);
				dmpos = t0.position;
				// The touch's depth into a 5% border, in pixels, pushes the camera toward that
				// edge. With width 1000, x 20 gives 30 and moment.x drops by dt*0.07*30, moving
				// the camera left, while x 990 gives -40 and moves it right.
				if (dmpos.x < Screen.width * edge) {
					moment = moment - new Vector2 (Time.deltaTime*edmoveForce*(Screen.width*edge-dmpos.x), 0);
				} else if (dmpos.x > Screen.width * (1 - edge)) {
					moment = moment - new Vector2 (Time.deltaTime*edmoveForce*(Screen.width*(1-edge)-dmpos.x), 0);
				}
				if (dmpos.y < Screen.height * edge) {
					moment = moment - new Vector2 (0, Time.deltaTime*edmoveForce*(Screen.height*edge-dmpos.y));
				
				} else if (dmpos.y > Screen.height * (1 - edge)) {
					moment = moment - new Vector2 (0, Time.deltaTime*edmoveForce*(Screen.height*(1-edge)-dmpos.y));
				}
			} catch (System.Exception) {
			}
		}
	}

	/// <summary>
	/// StartCoroutine runs this up to the yield at once, so tapped and tappos are set in the same
	/// frame the touch begins.
	/// </summary>
	private IEnumerator startTap()//when you touch the screen for tap
	{
		Touch t0 = Input.GetTouch(0);
		tappos = t0.position;
		tapped = true;
		yield return new WaitForSeconds (0.35f);
		tapped = false;
	}

	public void setDrag(bool dragp){
		dragging = dragp;
	}

	/// <summary>
	/// Update glides from these values to the ones last given to setPreMid and setPreSpan.
	/// </summary>
	public void setFreeze(){//freezes
		freeze = true;
		lerpPosStart = gameObject.transform.position;
		lerptimeStart = Time.time;
		lerpSizeStart = gameObject.GetComponent<Camera> ().orthographicSize;
	}

	public void setMid(Vector2 midp){//sets mid without freezing
		gameObject.transform.position = new Vector3 (midp.x, midp.y, -10);
		mid = midp;
	}

	public void setPreMid(Vector2 midp){//sets mid for the lerp pos on freeze
		premid = midp;
		lerpPosPreEnd = new Vector3 (midp.x, midp.y, -10);
	}

	/// <summary>
	/// Fits the span with a 5% margin. When the screen is narrower than span.x/span.y, width
	/// decides, otherwise height does. For example, span (20,10) at aspect 0.5625 gives
	/// 20/2*1.05/0.5625 ≈ 18.67.
	/// </summary>
	public void setSpan(Vector2 spanp){//sets a new size extendings on the actual span including needed span
		asp = (float)Screen.width/Screen.height;
		if (asp < spanp.x / spanp.y) {
			gameObject.GetComponent<Camera> ().orthographicSize = spanp.x/2*1.05f/asp;
			lerpSizeEnd = spanp.x/2*1.05f/asp;
		} else {
			gameObject.GetComponent<Camera> ().orthographicSize = spanp.y/2*1.05f;
			lerpSizeEnd = spanp.y/2*1.05f;
		}
		span = spanp;
		if (lerpSizeEnd < minZoom) {
			minZoom = lerpSizeEnd;
		}
	}

	public void setPreSpan(Vector2 spanp){//sets a new size extendings only on the needed span
		asp = (float)Screen.width/Screen.height;
		if (asp < spanp.x / spanp.y) {
			lerpSizePreEnd = spanp.x/2*1.05f/asp;
		} else {
			lerpSizePreEnd = spanp.y/2*1.05f;
		}
		prespan = spanp;
	}

	/// <summary>
	/// Performs the same fit and minZoom update as setSpan, but leaves the current orthographic
	/// size unchanged.
	/// </summary>
	public void setSpanSilent(Vector2 spanp){//changes a set in freeze, extends the actual span including the needed span
		asp = (float)Screen.width/Screen.height;
		if (asp < spanp.x / spanp.y) {
			lerpSizeEnd = spanp.x / 2 * 1.05f / asp;
		} else {
			lerpSizeEnd = spanp.y / 2 * 1.05f;
		}
		span = spanp;
		if (lerpSizeEnd < minZoom) {
			minZoom = lerpSizeEnd;
		}
	}

	/// <summary>
	/// Uses a 15% margin instead of 5%, so span.y 10 in the height case gives 5.75.
	/// </summary>
	public void setStart(){//starts the default zoom
		asp = (float)Screen.width/Screen.height;
		if (asp < span.x/span.y) {
			gameObject.GetComponent<Camera> ().orthographicSize = span.x/2*1.15f/asp;
		} else {
			gameObject.GetComponent<Camera> ().orthographicSize = span.y/2*1.15f;
		}
	}

	/// <summary>
	/// Both branches divide the current size by the screen aspect, so size 10 at aspect 0.5 becomes
	/// 20.
	/// </summary>
	public void changeCam(){//changes between vertical and horizontal mode
		asp = (float)Screen.width/Screen.height;
		if (asp < 1f) {
			gameObject.GetComponent<Camera> ().orthographicSize = gameObject.GetComponent<Camera> ().orthographicSize/asp;
		} else {
			gameObject.GetComponent<Camera> ().orthographicSize = gameObject.GetComponent<Camera> ().orthographicSize/asp;
		}
	}
}
