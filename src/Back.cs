/*
 * Leaves the current screen for the scene named in prevMenu, triggered by the Escape key or by a
 * tap on this object's collider. Each path plays the click sound, has the optional drawer and
 * camera save their state, and then hands the scene change to the Fadeout component. Only the tap
 * path also shows the glow sprite and tells an optional tile spawner where it is heading.
 */
using UnityEngine;

public class Back : MonoBehaviour
{
    [SerializeField]
    private GameObject fade;
    [SerializeField]
    private GameObject draw;
    [SerializeField]
    private GameObject cam;
    [SerializeField]
    private GameObject tile;
    [SerializeField]
    private Sprite glow;
    [SerializeField]
    private AudioClip ting;
    [SerializeField]
    private string prevMenu = "Menu";
    /// <summary>
    /// Set once an exit starts and cleared only by Start, so each trigger can begin at most one
    /// fade per scene load.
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


        // The exiting flag keeps repeated Escape presses and taps from starting a second fade. The
        // tap path below sets it too.
        if (Input.GetKeyDown(KeyCode.Escape) && !exiting)
        {

            exiting = true;
            GetComponent<AudioSource>().PlayOneShot(ting);

            // The drawer and camera references may be left unassigned in a scene, and then their
            // save steps are skipped.
            if (draw != null)
            {
                draw.GetComponent<Drawer>().saveSigns();
            }

            if (cam != null)
            {
                if (cam.GetComponent<CamPanLevelSelect>() != null)
                {
                    cam.GetComponent<CamPanLevelSelect>().savePage();
                }
            }

            fade.GetComponent<Fadeout>().startFade(prevMenu);

        }

        if (Inp.getHitDown(gameObject))
        {
            prespos = Inp.getPos().y;
        }

        if (Inp.getHitUp(gameObject))
        {
            // Counts as a tap only if the touch ends within 1 pixel vertically of where it began,
            // so a vertical swipe that ends on the button does not leave.
            if (Mathf.Abs(prespos - Inp.getPos().y) < 1 && !exiting)
            {
                exiting = true;
                GetComponent<AudioSource>().PlayOneShot(ting);

                if (draw != null)
                {
                    draw.GetComponent<Drawer>().saveSigns();
                }

                if (cam != null)
                {
                    if (cam.GetComponent<CamPanLevelSelect>() != null)
                    {
                        cam.GetComponent<CamPanLevelSelect>().savePage();
                    }
                }

                // If the spawner reloads for a zoom or aspect change during the fade, this makes
                // it load PackSelection rather than its own selection scene.
                if (tile != null) { tile.GetComponent<LevelTileSpawner>().setPressed("PackSelection"); }

                GetComponent<SpriteRenderer>().sprite = glow;
                fade.GetComponent<Fadeout>().startFade(prevMenu);
            }
        }

    }

}
