/*
 * Pans the tutorial camera sideways between nine fixed pages, indexes 0 to 8, each one screen
 * wide. Touch drag, release easing, snapping, friction and edge clamps work the same way as in the
 * level-select pan. The page width is computed once from Camera.main. Touch points are converted
 * through this object's own Camera.
 */
using UnityEngine;

public class CamPanTut : MonoBehaviour {
    private float fricfact=0.85f;
    private float moveForce = 4;
    private float moveForce2 = 30;
    private float moveForceb = 5;
    public int curpage;
    public int targpage;
    private Vector3 mpos1;
    private Vector3 mpos2;
    private Vector3 mpos3;
    private bool held;
    private bool turned;
    public bool arrow;
    private int lvlppage;
    /// <summary>
    /// Width of one page in world units: 2 × aspect × orthographic size.
    /// </summary>
    private float interval;

    public float moment;

	// Use this for initialization
	void Start () {
        moment = 0;
        targpage = 0;
        turned = false;
        interval = 2*Camera.main.aspect*Camera.main.orthographicSize;
        held = false;
        arrow = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount == 1 && gameObject.GetComponent<Camera>().ScreenToWorldPoint(Input.GetTouch(0).position).y > -3f){
            Touch t = Input.GetTouch(0);
            if (held) {
                mpos1 = gameObject.GetComponent<Camera>().ScreenToWorldPoint(t.position);
                // Dragging the finger left adds positive moment, so the camera moves opposite the
                // finger; the second term reacts to the last frame's movement.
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
            // turned marks that moment is within one step of zero and about to stop or reverse.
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
                    // Nearest page to the camera's x, limited to pages 0 to 8. Example: interval
                    // 10 and x 43 give page 4.
                    targpage = Mathf.Clamp(Mathf.RoundToInt(gameObject.transform.position.x / interval), 0, 8);
                    // If this frame's motion would reach the target, the camera is placed exactly
                    // on it and stopped; otherwise moment is pushed toward it below.
                    if ((gameObject.transform.position.x <= targpage * interval && targpage * interval <= gameObject.transform.position.x + moment + Time.deltaTime * moveForce * 3) || (gameObject.transform.position.x >= targpage * interval && targpage * interval >= gameObject.transform.position.x + moment - Time.deltaTime * moveForce * 4)){
                        gameObject.transform.position = new Vector3(targpage * interval, 0, -10);
                        moment = 0f;
                    }
                    else if (gameObject.transform.position.x < targpage * interval && !arrow)
                    {
                        moment += Time.deltaTime * moveForceb;
                    }
                    else if (gameObject.transform.position.x > targpage * interval && !arrow)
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

        // At the ends outward speed is capped at 0.2, so an overshoot stays small before easing
        // returns the camera.
        if (gameObject.transform.position.x <= 0)
        {
            targpage = 0;
            if (moment < -.2f)
            {
                moment = -.2f;
            }
        }
        else if(gameObject.transform.position.x >= interval*8)
        {
            targpage = 8;
            if (moment > .2f)
            {
                moment = .2f;
            }
        }

        gameObject.transform.position = new Vector3(transform.position.x + moment, 0, -10);
    }
}
