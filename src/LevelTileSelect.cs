/*
 * Handles one level tile on the selection grid: a press lights it, moving the finger too far
 * cancels it, and releasing it launches the level. setPic sets the tile's colour and sprite from
 * the level's saved progress. Launching stores the level in LevelTileSpawner.levelselect, saves
 * the camera page, starts the fade to MainTest and marks the spawner pressed.
 */
using UnityEngine;

public class LevelTileSelect : MonoBehaviour
{
    [SerializeField]
    private AudioClip ting;
    [SerializeField]
    private Sprite selPic;
    [SerializeField]
    private Sprite savedPic;
    [SerializeField]
    public GameObject fade;
    [SerializeField]
    public GameObject cam;
    /// <summary>
    /// Assigned through setSpawn by the spawner that created this tile.
    /// </summary>
    private GameObject spawner;
    private GameObject glow;

    /// <summary>
    /// True from a press on this tile until it is cancelled or released. A release without a prior
    /// press does nothing.
    /// </summary>
    private bool pressed;
    private Vector3 pos;
    private int level;
    private int pix;
    // Use this for initialization
    void Start()
    {
        pressed = false;
        // Cancel distance in screen pixels, one fifteenth of the screen height. On a
        // 1920-pixel-tall screen that is 128.
        pix = Screen.height / 15;
    }

    // Update is called once per frame
    void Update()
    {
        
        if (pressed)
        {
            // Runs before the press check, so a drag that moves the finger more than pix from the
            // press point resets the tint to 0.3 grey and drops the press.
            if ((pos - Inp.getPos()).magnitude > pix)
            {
                gameObject.GetComponent<SpriteRenderer>().color = new Color(0.3f, 0.3f, 0.3f, 1f);
                pressed = false;
            }
        }

        if (Inp.getHitDown(gameObject) && !Inp.fading)
        {
            pressed = true;
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            pos = Inp.getPos();
        }
        if (Inp.getHitUp(gameObject) && pressed)
        {
            GetComponent<AudioSource>().PlayOneShot(ting);
            fade.GetComponent<Fadeout>().startFade("MainTest");
            cam.GetComponent<CamPanLevelSelect>().savePage();
            GetComponent<SpriteRenderer>().sprite = selPic;
            // Static hand-off of the chosen zero-based level index to the next scene.
            LevelTileSpawner.levelselect = level;
            pressed = false;
            spawner.GetComponent<LevelTileSpawner>().setPressed("MainTest");
        }

    }
    public void setPic(int lvl)
    {
        level = lvl;
        // A finished level shows at full white and an unfinished one at 0.3 grey.
        if (SaveLoad.savedGame.getDone(StoreCont.packSelected, level))
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(0.3f, 0.3f, 0.3f, 1f);
        }
        // Checked last, so a level with saved signs always ends up at 0.6 grey with the savedPic
        // sprite, whether or not it is finished.
        if (SaveLoad.savedSigns.checkState(StoreCont.packSelected, level))
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.6f, 0.6f, 1f);
            GetComponent<SpriteRenderer>().sprite = savedPic;
        }
    }
    public void setSpawn(GameObject spawnerp)
    {
        spawner = spawnerp;
    }
}
