/*
 * Exits to the prevMenu scene on Escape or on a tap of this object, saving the drawer's signs, the
 * high-score number and the camera page first when those objects are assigned. The tap path then
 * shows the glow sprite, and both paths start the fade through the Fadeout component.
 */
using UnityEngine;

public class BackArc : MonoBehaviour
{
    [SerializeField]
    private GameObject fade;
    [SerializeField]
    private GameObject Num;
    [SerializeField]
    private GameObject draw;
    [SerializeField]
    private GameObject cam;
    [SerializeField]
    private Sprite glow;
    [SerializeField]
    private AudioClip ting;
    [SerializeField]
    private string prevMenu = "Menu";
    /// <summary>
    /// Only the Escape path sets and checks this flag, so it blocks repeated Escape presses.
    /// </summary>
    private bool exiting;
    private float prespos;

    // Use this for initialization
    void Start()
    {
        exiting = false;
    }

    // Update is called once per frame
    void Update()
    {


        if (Input.GetKeyDown(KeyCode.Escape) && !exiting)
        {

            exiting = true;
            GetComponent<AudioSource>().PlayOneShot(ting);

            if (draw != null)
            {
                draw.GetComponent<DrawerArc>().saveSigns();
            }
            // Each optional reference is null-checked on its own, so a scene may supply any mix of
            // drawer, score and camera objects.
            if (Num != null)
            {
                Num.GetComponent<NumberGenArcHigh>().saveScore();
            }
            if (cam != null)
            {
                cam.GetComponent<CamPanLevelSelect>().savePage();
            }
            fade.GetComponent<Fadeout>().startFade(prevMenu);

        }


        // Records the mouse y when the press starts so the release can be compared with it.
        if (Inp.getHitDown(gameObject))
        {
            prespos = Input.mousePosition.y;
        }

        if (Inp.getHitUp(gameObject))
        {
            // Acts only when the pointer ends within 1 pixel vertically of the press, which
            // rejects drags and swipes.
            if (Mathf.Abs(prespos - Input.mousePosition.y) < 1)
            {
                GetComponent<AudioSource>().PlayOneShot(ting);

                if (draw != null)
                {
                    draw.GetComponent<DrawerArc>().saveSigns();
                }
                if (Num != null)
                {
                    Num.GetComponent<NumberGenArcHigh>().saveScore();
                }
                if (cam != null)
                {
                    cam.GetComponent<CamPanLevelSelect>().savePage();
                }

                GetComponent<SpriteRenderer>().sprite = glow;
                fade.GetComponent<Fadeout>().startFade(prevMenu);
            }
        }

    }

}
