/*
 * Controls a black overlay whose startcond sign picks its role. When startcond is negative, it
 * starts clear and startFade darkens it to opaque, then loads the given level. When it is
 * positive, it starts opaque, clears, then destroys itself. Inp.fading is set while a fade runs. A
 * touch or Escape skips to the end, but only after input has been released once.
 */
using UnityEngine;

public class Fadeout : MonoBehaviour {
    private bool fading;
    private SpriteRenderer rend;
    private string nextlevel;
    private bool wentup;
    [SerializeField]
    private float fadeTime=1f;
    [SerializeField]
    private int startcond=-1;

	// Use this for initialization
	void Start () {
        rend = GetComponent<SpriteRenderer>();
        if(startcond < 0)
        {
            fading = false;
            rend.color = new Color(0f, 0f, 0f, 0f);
        }
        else
        {
            fading = true;
            Inp.fading = true;
            rend.color = new Color(0f, 0f, 0f, 1f);
        }
        wentup = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (fading)
        {
            Color col = rend.color;
            // Alpha moves by -startcond × dt / fadeTime per frame; with startcond -1 and fadeTime
            // 1 it rises by 1 per second. With startcond 0 the overlay stays opaque and neither
            // branch below runs.
            rend.color = new Color(0f, 0f, 0f, (col.a - startcond*Time.deltaTime / fadeTime));
            if(startcond <0)
            {
                if (rend.color.a >= 1)
                {
                    Inp.fading = false;
                    Application.LoadLevel(nextlevel);
                }

                // wentup requires one frame without touch or Escape first, so input still held
                // when the fade began does not skip it.
                if ((Input.touchCount > 0 || Input.GetKeyDown(KeyCode.Escape)) && wentup)
                {
                    Inp.fading = false;
                    Application.LoadLevel(nextlevel);
                }
                else if(!(Input.touchCount > 0 || Input.GetKeyDown(KeyCode.Escape)))
                {
                    wentup = true;
                }
            }
            if (startcond > 0)
            {
                if (rend.color.a <= 0)
                {
                    Inp.fading = false;
                    Destroy(gameObject);
                }
                if ((Input.touchCount > 0 || Input.GetKeyDown(KeyCode.Escape)) && wentup)
                {
                    Inp.fading = false;
                    Destroy(gameObject);
                }
                else if (!(Input.touchCount > 0 || Input.GetKeyDown(KeyCode.Escape)))
                {
                    wentup = true;
                }
            }
        }
	}

    public void startFade(string level)
    {
        // Calls made while already fading are ignored, so the first requested level is the one
        // loaded.
        if (!fading)
        {
            nextlevel = level;
            fading = true;
            Inp.fading = true;
        }
    }
}
