/*
 * Scrolls an orthographic camera up and down with one finger. Drag distance builds momentum and
 * friction slows it. After release, the camera is nudged back inside a band whose edges shrink as
 * the view grows. Portrait keeps a half-height of 5 and landscape keeps a half-width of 5, and
 * both the size and the band are recomputed whenever the aspect changes.
 */
using UnityEngine;
using System.Collections;

public class AboutCamMove : MonoBehaviour {
	[SerializeField]
	private float firstpos = 3.8f;
	[SerializeField]
	private float lastpos=-4.3f;
	private float overshoot = 2.0f;

	private Vector3 mpos1;
	private Vector3 mpos2;
	private bool held;
	public bool canpress;
	private Vector2 moment;
	private float bouncespeed = 0.2f;
	private float fricfact = 0.95f;
	public float asp;
	public float moveForce= 1f;
	/// <summary>
	/// Orthographic size minus one. For example, aspect 1.6 gives size 3.125, offset 2.125 and an
	/// upper bound of 3.8-2.125=1.675.
	/// </summary>
	private float offset;

	// Use this for initialization
	void Start () {
		asp = gameObject.GetComponent<Camera>().aspect;
		if(asp<1f){
			gameObject.GetComponent<Camera>().orthographicSize = 5;
		}
		else{
			gameObject.GetComponent<Camera>().orthographicSize = 5/asp;
		}
		offset = gameObject.GetComponent<Camera>().orthographicSize-1;
		held = false;
		canpress = true;
		gameObject.transform.position = new Vector3(0, firstpos-offset, -10);
		moment = new Vector2 (0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if(GetComponent<Camera>().aspect!=asp){
			asp = GetComponent<Camera>().aspect;
			if(asp<1f){
				gameObject.GetComponent<Camera>().orthographicSize = 5;
			}
			else{
				gameObject.GetComponent<Camera>().orthographicSize = 5/asp;
			}
			offset = gameObject.GetComponent<Camera>().orthographicSize-1;
		}
		if (Input.touchCount == 1) 
		{
			Touch t0 = Input.GetTouch(0);
			if (held)
			{
				mpos1 = gameObject.GetComponent<Camera> ().ScreenToWorldPoint (t0.position);
				// The push grows with distance from where the touch began (mpos2), not with
				// per-frame movement, so a finger held away from its start keeps accelerating the
				// camera.
				moment = moment + new Vector2(0, Time.deltaTime * moveForce * (mpos2.y - mpos1.y));
			}
			else {
				mpos2 = gameObject.GetComponent<Camera> ().ScreenToWorldPoint (t0.position);
			}
			held = true;
		} 
		else 
		{
			if (held) 
			{
				held = false;
			}
			if (gameObject.transform.position.y<lastpos+offset) 
			{
				moment = new Vector2 (0, 0);
				// Outside the band, momentum is dropped and the camera steps 0.2 units per frame
				// back toward it, while the clamp below allows up to 2 units past either edge.
				gameObject.transform.position = gameObject.transform.position + new Vector3(0, bouncespeed, 0);	
			}
			if (gameObject.transform.position.y>firstpos-offset) 
			{
				moment = new Vector2 (0, 0);
				gameObject.transform.position = gameObject.transform.position - new Vector3(0, bouncespeed, 0);	
			}
		}
		moment = moment * fricfact;
		gameObject.transform.position = new Vector3 (0, 
			Mathf.Clamp (transform.position.y+moment.y, lastpos+offset-overshoot, firstpos-offset+overshoot),
			-10);
	}


	private IEnumerator waitHeld()
	{
		yield return new WaitForSeconds (0.2f);
		held = true;
	}

}
