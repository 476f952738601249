/*
 * Scrolls a pack list vertically between the first and last tiles' heights with a one-finger drag,
 * momentum, friction and a bounce back into range after release. In landscape the view keeps a
 * half-width of 5. The grad and back children's local heights are divided by the aspect so they
 * scale with the view.
 */
using UnityEngine;

public class CamPackSelection : MonoBehaviour {
	[SerializeField]
	private GameObject firstTile, lastTile;
	[SerializeField]
	private GameObject grad, back;
	private float firstpos;
	private float lastpos;
	private float overshoot = 2;
	private float gradpos;
	private float backpos;

	private Vector3 mpos1;
	private Vector3 mpos2;
	private Vector3 mpos3;
	private bool held;
	public bool canpress;
	private Vector2 moment;
	private float bouncespeed = 0.2f;
	private float fricfact = 0.9f;
	public float moveForce;
	public float moveForce2 = 10f;
	public float asp;
	/// <summary>
	/// Orthographic size minus one, used only by the upper bound. The camera centre may go down to
	/// lastpos but only up to firstpos-offset.
	/// </summary>
	private float offset;

	// Use this for initialization
	void Start () {
		gradpos = grad.transform.localPosition.y;
		backpos = back.transform.localPosition.y;
		asp = gameObject.GetComponent<Camera>().aspect;
		firstpos = firstTile.transform.position.y;
		if(asp<1f){
			gameObject.GetComponent<Camera>().orthographicSize = 5;
			grad.transform.localPosition = new Vector3(0, gradpos, 3);
			back.transform.localPosition = new Vector3(0, backpos, 2);
			// In portrait the offset is 4, so the camera starts exactly at its upper bound. At
			// aspect 1.6 it starts at firstpos-2.5, just under the bound firstpos-2.125.
			gameObject.transform.position = new Vector3(0, firstpos - 4, -10);
		}
		else{			
			gameObject.GetComponent<Camera>().orthographicSize = 5/asp;
			grad.transform.localPosition = new Vector3(0, gradpos/asp, 3);
			back.transform.localPosition = new Vector3(0, backpos/asp, 2);
			gameObject.transform.position = new Vector3(0, firstpos - 4/asp, -10);
		}
		offset = gameObject.GetComponent<Camera>().orthographicSize-1;
		held = false;
		canpress = true;
		lastpos = lastTile.transform.position.y;
		moment = new Vector2 (0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if(GetComponent<Camera>().aspect!=asp){
			float oldasp = Mathf.Max(asp, 1f);
			asp = GetComponent<Camera>().aspect;
			if(asp<1f){
				gameObject.GetComponent<Camera>().orthographicSize = 5;
				grad.transform.localPosition = new Vector3(0, gradpos, 3);
				back.transform.localPosition = new Vector3(0, backpos, 2);
			}
			else{			
				gameObject.GetComponent<Camera>().orthographicSize = 5/asp;
				grad.transform.localPosition = new Vector3(0, gradpos/asp, 3);
				back.transform.localPosition = new Vector3(0, backpos/asp, 2);
				// Only the landscape branch moves the camera. It shifts it so the top tile keeps
				// its offset under the new size, from 4/oldasp (oldasp held to 1 in portrait) to
				// 4/asp.
				gameObject.transform.position = new Vector3(0, gameObject.transform.position.y+4/oldasp - 4/asp, -10);
			}
			offset = gameObject.GetComponent<Camera>().orthographicSize-1;
		}
		if (Input.touchCount == 1) {
			Touch t0 = Input.GetTouch(0);
			if (held)
			{
				mpos1 = gameObject.GetComponent<Camera> ().ScreenToWorldPoint (t0.position);
				// Applies two pushes. One is moveForce times the distance from where the touch
				// began. The other is moveForce2 times the movement since the previous frame,
				// since mpos3 then takes the current point.
				moment = moment + new Vector2(0, Time.deltaTime * moveForce * (mpos2.y - mpos1.y));
				moment = moment + new Vector2(0, Time.deltaTime * moveForce2 * (mpos3.y - mpos1.y));
				mpos3 = mpos1;
			}
			else {
				mpos2 = gameObject.GetComponent<Camera> ().ScreenToWorldPoint (t0.position);
				mpos3 = mpos2;
			}
			held = true;
		} else 
		{
			if (held) 
			{
				held = false;
			}
			if (gameObject.transform.position.y<lastpos) 
			{
				moment = new Vector2 (0, 0);
				gameObject.transform.position = gameObject.transform.position + new Vector3(0, bouncespeed, 0);	
			}
			if (gameObject.transform.position.y>firstpos - offset) 
			{
				moment = new Vector2 (0, 0);
				gameObject.transform.position = gameObject.transform.position - new Vector3(0, bouncespeed, 0);	
			}
		}
		moment = moment * fricfact;
		// Friction is 0.9 per frame, and the clamp lets the camera pass either bound by up to 2
		// units before the bounce pulls it back.
		gameObject.transform.position = new Vector3 (0, Mathf.Clamp (transform.position.y+moment.y,lastpos-overshoot,firstpos-offset+overshoot),-10);
	}
}
