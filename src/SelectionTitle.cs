using UnityEngine;

/// <summary>
/// Shows the title picture of the selected pack, parented to the camera.
/// </summary>
public class SelectionTitle : MonoBehaviour {

	// Use this for initialization
	[SerializeField]
	private GameObject[] pics;
	[SerializeField]
	private GameObject cam;
	void Start () {
		// packSelected is 1-based, so it must be at least 1 here.
		GameObject title = Instantiate(pics[StoreCont.packSelected-1], this.transform.position, Quaternion.identity);
		title.transform.localScale = new Vector3(0.9f,0.9f,1);
		title.transform.SetParent(cam.transform);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
