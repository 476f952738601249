/*
 * Pins an object to an edge of the given orthographic camera's view every frame, scaled with the
 * view size. In portrait (aspect < 1) it sits near the bottom, turned 90°. In landscape it sits
 * near the right edge, turned 180°.
 */
using UnityEngine;

public class BackCamLock : MonoBehaviour {
	[SerializeField]
	private GameObject camobj;
	private Camera cam;

	private float aspport;

	// Use this for initialization
	void Start () {
		cam = camobj.GetComponent<Camera> ();
		aspport = cam.aspect;
		if (aspport < 1f) 
		{
			transform.localPosition = new Vector3 (0, -cam.orthographicSize * 0.95f, 6);
			transform.localScale = new Vector3 (cam.orthographicSize / 5f, cam.orthographicSize / 5f, 1);
			transform.eulerAngles = new Vector3 (0, 0, 90);
		} 
		else 
		{
			// The view's half-width is size*aspect, so 0.95 places the object 95% of the way to
			// the right edge. For example, size 3.125 at aspect 1.6 gives x = 4.75.
			transform.localPosition = new Vector3 (cam.orthographicSize * aspport * 0.95f, 0, 6);
			transform.localScale = new Vector3 (cam.orthographicSize / 5f * aspport, cam.orthographicSize / 5f * aspport, 1);
			transform.eulerAngles = new Vector3 (0, 0, -180);
		}
	}
	
	// Update is called once per frame
	void Update () {
		aspport = cam.aspect;
		if (aspport < 1f) 
		{
			transform.localPosition = new Vector3 (0, -cam.orthographicSize * 0.95f, 6);
			// Each frame replaces Start's uniform size/5 scale with a narrower size/20 by size/10,
			// for example 0.25 by 0.5 at size 5.
			transform.localScale = new Vector3 (cam.orthographicSize / 20f, cam.orthographicSize / 10f, 1);
			transform.eulerAngles = new Vector3 (0, 0, 90);
		} 
		else 
		{
			transform.localPosition = new Vector3 (cam.orthographicSize * aspport * 0.95f, 0, 6);
			transform.localScale = new Vector3 (cam.orthographicSize / 20f * aspport, cam.orthographicSize / 10f * aspport, 1);
			transform.eulerAngles = new Vector3 (0, 0, -180);
		}
	}
}
