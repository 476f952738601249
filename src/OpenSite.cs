using UnityEngine;

public class OpenSite : MonoBehaviour {
	private float prespos;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Inp.getHitDown(gameObject))
		{
			prespos = Input.mousePosition.y;
		}
		
		if (Inp.getHitUp(gameObject))
		{
            // Only a release within one pixel of the press opens the site, so scrolling past it
            // does nothing.
            if (Mathf.Abs(prespos - Input.mousePosition.y) < 1)
            {
                Application.OpenURL("http://studioblog.example/");
            }
		}
		
	}
}
