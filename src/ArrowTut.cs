/*
 * Works as the level-select arrow does, but drives a CamPanTut camera whose forward limit is a
 * fixed target page of 8.
 */
using UnityEngine;
using System.Collections;

public class ArrowTut : MonoBehaviour {
	[SerializeField] 
	private int direction = 1;
	[SerializeField]
	private GameObject cameraobj;

	[SerializeField]
	private Sprite nonglow, glow;

	private float force;

	private int tapnum;

	// Use this for initialization
	void Start () {
		force = 0.4f*Camera.main.aspect;
		tapnum = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (Inp.getHitDown (gameObject)) 
		{
			if (glow != null){
				GetComponent<SpriteRenderer> ().sprite = glow;
			}
			StartCoroutine (waitSnap ());
			// Forward pushes stop once targpage reaches 8 and backward pushes stop at 0. At most
			// two taps pending within 0.3 s add force.
			if (cameraobj.GetComponent<CamPanTut>().targpage < 8 && direction > 0) 
			{
				cameraobj.GetComponent<CamPanTut> ().arrow = true;
				tapnum++;
				if (tapnum <= 2) {
					cameraobj.GetComponent<CamPanTut> ().moment += force;
				}
			}
			if (cameraobj.GetComponent<CamPanTut>().targpage >0 && direction < 0) 
			{
				cameraobj.GetComponent<CamPanTut> ().arrow = true;
				tapnum++;
				if (tapnum <= 2) {
					cameraobj.GetComponent<CamPanTut> ().moment -= force;
				}
			}
		}

	}

	private IEnumerator waitSnap()
	{
		yield return new WaitForSeconds (0.3f);
		// When the count falls to zero or below, it is reset to 0, the camera's arrow flag is
		// cleared and the unlit sprite is shown again.
		tapnum-=1;
		if (tapnum <= 0) {
			tapnum = 0;
			cameraobj.GetComponent<CamPanTut> ().arrow = false;
			GetComponent<SpriteRenderer> ().sprite = nonglow;
		}
	}

}
