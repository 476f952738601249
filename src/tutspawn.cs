using UnityEngine;

/// <summary>
/// Lays out tutorial pages side by side, one screen width apart.
/// </summary>
public class tutspawn : MonoBehaviour {

	[SerializeField]
	private GameObject[] tuts = new GameObject[9];
	private float interval;

	// Use this for initialization
	void Start () {
		Camera cam = Camera.main;
		// Full visible width of an orthographic camera: 2 × orthographicSize × aspect.
		interval = 2.0f*cam.aspect*cam.orthographicSize;
		int tempno = 0;
		foreach(GameObject temptut in tuts){
			temptut.transform.position = new Vector3(tempno*interval,0,0);
			tempno++;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
