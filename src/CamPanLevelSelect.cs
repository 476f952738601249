/*
 * Pans the level-select camera sideways between pages one screen wide (2 × aspect × orthographic
 * size). A single touch above world y -3 builds up moment, a per-frame x offset, from the finger's
 * travel. After the finger lifts, moment eases toward the nearest page and snaps there exactly.
 * Friction damps moment each frame and the edges clamp it. The page count comes from
 * LevelTileSpawner. The starting page is restored from PlayerPrefs when the stored pack matches.
 * savePage stores it.
 */
using UnityEngine;
using System.Collections;

public class CamPanLevelSelect : MonoBehaviour {
    [SerializeField]
    private GameObject spawnerobj;
    public int curpage;
    private float fricfact=0.85f;
    /// <summary>
    /// moveForce scales pull from the touch's start point, moveForce2 from its previous-frame
    /// point, and moveForceb the easing toward the target page after release.
    /// </summary>
    private float moveForce = 4;
    private float moveForce2 = 30;
    private float moveForceb = 5;
    public int targpage;
    private float screensize;
    private float asp;
    /// <summary>
    /// mpos1 is the current touch point, mpos2 where the touch began, and mpos3 the point from the
    /// previous frame.
    /// </summary>
    private Vector3 mpos1;
    private Vector3 mpos2;
    private Vector3 mpos3;
    private bool held;
    private bool turned;
    /// <summary>
    /// While arrow is true, release easing and friction are skipped, so moment is left as it is by
    /// this script.
    /// </summary>
    public bool arrow;
    private int lvlppage;

    public float moment;

	// Use this for initialization
	void Start () {
        moment = 0;
        targpage = 0;
        turned = false;
        screensize = gameObject.GetComponent<Camera>().orthographicSize;
        asp = gameObject.GetComponent<Camera>().aspect;
        held = false;
        arrow = false;
        lvlppage = spawnerobj.GetComponent<LevelTileSpawner>().maxlvls;

        // The stored value is a level index, so it is divided back into a page. Example: 12 levels
        // per page and a stored 24 give page 2, placing the camera at x = 2 screen widths.
        if (PlayerPrefs.GetInt("PackSel") == StoreCont.packSelected) {
            targpage = PlayerPrefs.GetInt("TargPageLvl") / lvlppage;
            gameObject.transform.position = new Vector3(targpage * asp * screensize * 2f, 0, -10);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount == 1 && gameObject.GetComponent<Camera>().ScreenToWorldPoint(Input.GetTouch(0).position).y > -3f){
            turned = false;
            Touch t = Input.GetTouch(0);
            if (held) {
                mpos1 = gameObject.GetComponent<Camera>().ScreenToWorldPoint(t.position);
                // Moving the finger left (mpos1.x smaller) makes moment positive, so the camera
                // moves opposite the finger. Example: a 0.1 move since last frame at dt 0.02 adds
                // 0.02 × 30 × 0.1 = 0.06 from the second term.
                moment += Time.deltaTime * moveForce * (mpos2.x - mpos1.x);
                moment += Time.deltaTime * moveForce2 * (mpos3.x - mpos1.x);
                mpos3 = mpos1;
            }
            else
            {
                mpos2 = gameObject.GetComponent<Camera>().ScreenToWorldPoint(t.position);
                mpos3 = mpos2;
            }
            held = true;
        }
        else
        {
            held = false;
            // turned is set when moment is within one step (dt × moveForce × 4) of zero, meaning
            // it is about to stop or reverse.
            if ((moment<=0 && 0<=moment+Time.deltaTime * moveForce * 4f) || (moment >= 0 && 0 >= moment - Time.deltaTime * moveForce * 4f))
            {
                turned = true;
            }
            else
            {
            }
            if (Mathf.Abs(moment) < 1 || turned)
            {
                if (!arrow)
                {
                    // Nearest page to the camera's x, clamped to existing pages. Example: page
                    // width 10 and x 17 round to page 2.
                    targpage = Mathf.Clamp(Mathf.RoundToInt(gameObject.transform.position.x / (asp*screensize*2f)), 0, spawnerobj.GetComponent<LevelTileSpawner>().page-1);
                    // If this frame's motion would reach or cross the target, with a small margin,
                    // the camera is placed exactly on the page and stopped, which prevents
                    // oscillating around it.
                    if ((gameObject.transform.position.x <= targpage * asp * screensize * 2f && targpage * asp * screensize * 2f <= gameObject.transform.position.x + moment + Time.deltaTime * moveForce * 3) || (gameObject.transform.position.x >= targpage * asp * screensize * 2f && targpage * asp * screensize * 2f >= gameObject.transform.position.x + moment - Time.deltaTime * moveForce * 4)){
                        gameObject.transform.position = new Vector3(targpage * asp * screensize * 2f, 0, -10);
                        moment = 0f;
                    }
                    else if (gameObject.transform.position.x < targpage * asp * screensize * 2f && !arrow)
                    {
                        moment += Time.deltaTime * moveForceb;
                    }
                    else if (gameObject.transform.position.x > targpage * asp * screensize * 2f && !arrow)
                    {
                        moment -= Time.deltaTime * moveForceb;
                    }
                }
            }
        }
        if (!arrow)
        {
            moment *= fricfact;
        }

        // At either end the target is forced to that page and outward speed is capped at 0.2, so
        // an overshoot stays small and the easing pulls it back.
        if (gameObject.transform.position.x <= 0)
        {
            targpage = 0;
            if (moment < -.2f)
            {
                moment = -.2f;
            }
        }
        else if(gameObject.transform.position.x >= asp * screensize * 2f * (spawnerobj.GetComponent<LevelTileSpawner>().page - 1))
        {
            targpage = spawnerobj.GetComponent<LevelTileSpawner>().page-1;
            if (moment > .2f)
            {
                moment = .2f;
            }
        }

        // Only x moves; y stays 0 and z stays -10.
        gameObject.transform.position = new Vector3(transform.position.x + moment, 0, -10);
    }

    private IEnumerator waitHeld()
    {
        yield return new WaitForSeconds(.1f);
        held = true;
    }

    public void savePage()
    {
        PlayerPrefs.SetInt("PackSel", StoreCont.packSelected);
        // Stores the first level index of the target page, which Start divides back into a page.
        PlayerPrefs.SetInt("TargPageLvl", targpage * lvlppage);
    }
}
