/*
 * Turns taps on an arrow sprite into page-scroll impulses on a CamPanLevelSelect camera, and
 * lights the sprite while taps are pending.
 */
using UnityEngine;
using System.Collections;

public class Arrow : MonoBehaviour {
	[SerializeField] 
	private int direction = 1;
	[SerializeField]
	private GameObject cameraobj, spawnerobj;

	[SerializeField]
	private Sprite nonglow, glow;

	private float force;

	private int tapnum;

	// Use this for initialization
	void Start () {
		// The impulse scales with the main camera's aspect, for example 0.4*1.6=0.64 in landscape.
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
			// Forward pushes happen only while the target page is below the last page (page-1),
			// and backward pushes only while it is above page 0. Only the first two taps still
			// pending inside their 0.3 s windows add force.
			if (cameraobj.GetComponent<CamPanLevelSelect>().targpage < spawnerobj.GetComponent<LevelTileSpawner>().page-1 && direction > 0) 
			{
				cameraobj.GetComponent<CamPanLevelSelect> ().arrow = true;
				tapnum++;
				if (tapnum <= 2) {
					cameraobj.GetComponent<CamPanLevelSelect> ().moment += force;
				}
			}
			if (cameraobj.GetComponent<CamPanLevelSelect>().targpage >0 && direction < 0) 
			{
				cameraobj.GetComponent<CamPanLevelSelect> ().arrow = true;
				tapnum++;
				if (tapnum <= 2) {
					cameraobj.GetComponent<CamPanLevelSelect> ().moment -= force;
				}
			}
		}

	}

	private IEnumerator waitSnap()
	{
		yield return new WaitForSeconds (0.3f);
		// Each tap's window ends here, and once none remain the camera's arrow flag is cleared and
		// the plain sprite is restored.
		tapnum-=1;
		if (tapnum <= 0) {
			tapnum = 0;
			cameraobj.GetComponent<CamPanLevelSelect> ().arrow = false;
			GetComponent<SpriteRenderer> ().sprite = nonglow;
		}
	}

}
