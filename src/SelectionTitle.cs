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
		GameObject clone9 = Instantiate(pics[StoreCont.packSelected-1], this.transform.position, Quaternion.identity);
		clone9.transform.localScale = new Vector3(0.9f,0.9f,1);
		clone9.transform.SetParent(cam.transform);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
