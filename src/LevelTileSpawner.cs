/*
 * Builds the level-select grid for the selected pack and handles pinch zoom. Start reads the saved
 * zoom, works out how many tiles fit on a screen and lays the tiles out page by page, each page
 * one screen width to the right of the last. Each tile is given the fade and camera objects and
 * its level index. Update compares a two-finger pinch with its starting distance to pick a new
 * zoom. Once fewer than two fingers remain, it reloads a scene when the zoom or aspect ratio has
 * changed.
 */
using UnityEngine;

public class LevelTileSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject cameraobj;
    [SerializeField]
    private GameObject fade;
    [SerializeField]
    private GameObject llprefab;
    /// <summary>
    /// Tile scale. Its size in world units is this value times 5.12.
    /// </summary>
    public float squarescale;
    public static int levelselect;
    private GameObject[] levels;
    private int levelnum;
    private float screensize;
    private float asp, aspold;
    private float spritesize;
    private int cols, rows, count;
    /// <summary>
    /// maxlvls is the number of tiles on one screen page, and page is the number of pages laid out.
    /// </summary>
    public int maxlvls;
    public int page;
    /// <summary>
    /// squareZoom is the zoom the current layout was built with, and squareZoomnew is the zoom
    /// chosen by a pinch. Update reloads when the two differ.
    /// </summary>
    private float squareZoom = 0.25f;
    private float squareZoomnew = 0.25f;

    private bool pressed;
    public bool changedsize;
    private string scene;

    private float touchDeltaMagOld;
    /// <summary>
    /// touchDeltaMagOld is the finger distance saved when a two-finger touch begins, and held2
    /// records that the saving has happened.
    /// </summary>
    private float touchDeltaMag;
    private bool held2;

    // Use this for initialization
    void Start()
    {
        if(PlayerPrefs.HasKey("tileZoom"))
        {
            squareZoom = PlayerPrefs.GetFloat("tileZoom");
        }

        squareZoomnew = squareZoom;

        pressed = false;

        count = 0;
        levelselect = 0;
        // StoreCont.packSelected is 1-based here, and LevelData.packar is 0-based.
        levelnum = LevelData.packar[(StoreCont.packSelected - 1)].getlength();
        levels = new GameObject[levelnum];
        screensize = cameraobj.GetComponent<Camera>().orthographicSize;
        asp = cameraobj.GetComponent<Camera>().aspect;
        aspold = asp;

        // In landscape, the tile scale grows with the aspect ratio. In portrait, the zoom value is
        // used as is.
        if (asp < 1)
        {
            squarescale = squareZoom;
            spritesize = squarescale * 5.12f;
        }
        else
        {
            squarescale = squareZoom * asp;
            spritesize = squarescale * 5.12f;
        }

        // Counts tiles per half-screen, because the loops below run from -cols to cols - 1 and
        // from rows down to -rows + 1. For example, size 5, aspect 0.5 and zoom 0.25 give
        // spritesize 1.28, cols = floor(2.5 / 1.28) = 1, rows = floor(4 / 1.28) = 3, and maxlvls =
        // 1 × 3 × 4 = 12.
        cols = Mathf.Clamp(Mathf.FloorToInt((asp * screensize) / spritesize), 1, 100);
        rows = Mathf.Clamp(Mathf.FloorToInt((screensize * 0.8f) / spritesize), 1, 100);
        maxlvls = cols * rows * 4;
        // levelnum / maxlvls is integer division, so 30 levels at 12 per page give 2 + 1 = 3
        // pages.
        page = Mathf.CeilToInt(levelnum / maxlvls) + 1;

        for (int k = 0; k < page; k++)
        {
            for (int j = rows; j > -rows; j--)
            {
                for (int i = -cols; i < cols; i++)
                {
                    // This guard stops placement once every level has a tile, which leaves the
                    // rest of the last page empty.
                    if (count < levelnum)
                    {
                        // Fills each page row by row from the top. Offsets of 0.5 centre the tiles
                        // on grid cells, and k × aspect × size × 2 shifts each page by one full
                        // camera width.
                        levels[count] = Instantiate(llprefab, new Vector3(spritesize * (i + 0.5f) + k * asp * screensize * 2, spritesize * (j - 0.5f), 0), Quaternion.identity);
                        levels[count].transform.localScale = new Vector3(squarescale, squarescale, squarescale);
                        levels[count].GetComponent<LevelTileSelect>().fade = this.fade;
                        levels[count].GetComponent<LevelTileSelect>().cam = this.cameraobj;
                        // setPic runs before setLvl because the preview copies the tile's tint
                        // when it is drawn.
                        levels[count].GetComponent<LevelTileSelect>().setPic(count);
                        levels[count].GetComponent<LevelTileSelect>().setSpawn(gameObject);
                        levels[count].GetComponent<GenTilePic>().setLvl(StoreCont.packSelected - 1, count);
                        count++;
                    }
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // The pinch is compared with the distance saved when the two-finger touch began.
            Vector2 touchZeroPos = touchZero.position;
            Vector2 touchOnePos = touchOne.position;
            touchDeltaMag = (touchZeroPos - touchOnePos).magnitude;

            // deltaMagnitudeDiff is negative when the fingers spread apart, which steps the zoom
            // up by 0.05, and greater than 1 when they pinch in, which steps it down. Both are
            // clamped to 0.15 to 0.5, and a difference of exactly 1 leaves the zoom alone.
            if (held2 && !changedsize)
            {
                float deltaMagnitudeDiff = touchDeltaMagOld - touchDeltaMag;

                if (deltaMagnitudeDiff < 1)
                {
                    squareZoomnew = Mathf.Clamp(squareZoom + 0.05f, 0.15f, 0.5f);

                    PlayerPrefs.SetFloat("tileZoom", squareZoomnew);
                }
                else if (deltaMagnitudeDiff > 1)
                {
                    squareZoomnew = Mathf.Clamp(squareZoom - 0.05f, 0.15f, 0.5f);

                    PlayerPrefs.SetFloat("tileZoom", squareZoomnew);
                }
            }
            else
            {
                // The first frame with two fingers only records the starting distance.
                held2 = true;
                touchDeltaMagOld = touchDeltaMag;
            }
        }
        else
        {
            held2 = false;
            asp = cameraobj.GetComponent<Camera>().aspect;
            // Rebuilding is done by reloading the scene, and Start then picks up the zoom saved in
            // PlayerPrefs.
            if (asp != aspold || !Mathf.Approximately(squareZoom, squareZoomnew))
            {
                // After a tile or the back button has called setPressed, the reload goes to that
                // scene instead of rebuilding Selection.
                if (pressed)
                {
                    Application.LoadLevel(scene);
                }
                else
                {
                    Application.LoadLevel("Selection");
                }
            }
        }


    }

    /// <summary>
    /// Called by tiles and by the back button so that a later reload follows the chosen navigation.
    /// </summary>
    public void setPressed(string scenep)
    {
        pressed = true;
        scene = scenep;
    }

}
