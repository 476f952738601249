/*
 * Toggles the OptionsGlow setting between 0 and 1 on a tap and saves it to PlayerPrefs. A value of
 * 1 shows this sprite at 0.33 alpha, and 0 or a missing key shows it opaque.
 */
using UnityEngine;

public class OptionsGlow : MonoBehaviour {
	private float prespos;
	private int opt;
	
	// Use this for initialization
	void Start () {
		opt = PlayerPrefs.GetInt("OptionsGlow");
		
		if (opt == 1)
		{
			GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0.33f);
		}
		else
		{
			GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if (Inp.getHitDown(gameObject))
		{
			prespos = Input.mousePosition.y;
		}
		
		if (Inp.getHitUp(gameObject))
		{
            // A tap counts only if the release is within 1 pixel vertically of the press, so drags
            // do not toggle the option.
            if (Mathf.Abs(prespos - Input.mousePosition.y) < 1)
            {
                if (opt == 1)
                {
                    opt = 0;
                    GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    opt = 1;
                    GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.33f);
                }
                PlayerPrefs.SetInt("OptionsGlow", opt);
            }
		}
	}
}
