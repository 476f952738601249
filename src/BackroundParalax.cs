/*
 * Runs a particle background that trails the camera for parallax and sizes itself to the level. An
 * OptionsBack preference of 1 keeps it stopped.
 */
using UnityEngine;

public class BackroundParalax : MonoBehaviour {
	[SerializeField]
	private GameObject cam;
	private Vector2 mid;
	[SerializeField]
	private float factor = 0.5f;
	[SerializeField]
	private float size = 20;
	[SerializeField]
	private float life = 50;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("OptionsBack") == 1) 
		{
			GetComponent<ParticleSystem> ().Clear ();
			GetComponent<ParticleSystem> ().Stop ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (cam != null) 
		{
			// Offsets from mid by factor times the camera's offset. For example, factor 0.5 with
			// the camera 4 units right of mid puts it 2 units right.
			transform.position = new Vector3((cam.transform.position.x - mid.x)*factor + mid.x, (cam.transform.position.y - mid.y)*factor + mid.y , 2);
		}
	}

	public void setVar(Vector2 midp, float span){
		mid = midp;
		transform.position = new Vector3 (mid.x, mid.y, 2);
		transform.localScale = new Vector3(span*4f/size, span*4f/size, 1);
		GetComponent<ParticleSystem> ().Stop ();
		// Lifetime grows with the square of span: span 10, size 20 and life 50 give 100*8/400*50 =
		// 100.
		GetComponent<ParticleSystem> ().startLifetime = span*span*8f/size/size*life;
		if (PlayerPrefs.GetInt ("OptionsBack") == 0) {
			GetComponent<ParticleSystem> ().Play ();
		}
	}
}
