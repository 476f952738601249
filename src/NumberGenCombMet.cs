/*
 * Draws a combo meter as a horizontal bar fixed near the camera's top-left corner. Each frame the
 * bar's width is set from the drawer's current comboTime as a fraction of comboTimeMax. Start
 * scales the offsets by sfactor and parents the bar to the camera so it follows the view.
 * saveScore stores the fraction together with the pack it belongs to.
 */
using UnityEngine;

public class NumberGenCombMet : MonoBehaviour
{

    [SerializeField]
    private GameObject cam;
    [SerializeField]
    private GameObject drawer;
    private float score;
    private int newscore;
    private GameObject[] nums;
    private float combTimeMax;

    // Use this for initialization
    void Start()
    {

        combTimeMax = drawer.GetComponent<DrawerArc>().comboTimeMax;

        // Restores the saved fraction only if it was saved for the pack now selected. Update
        // replaces score on its first frame.
        if (PlayerPrefs.GetInt("COP") == StoreCont.packSelected)
        {
            score = Mathf.Max(PlayerPrefs.GetFloat("COMBMET"), 0);
        }
        else
        {
            score = 0;
        }

        // Applied once in Start, so with sfactor 1.5 the offsets become 0.3 and 0.3 and numspace
        // becomes 0.21.
        numOffsetx = numOffsetx * sfactor;
        numOffsety = numOffsety * sfactor;
        numspace = numspace * sfactor;

        transform.position = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (-1 + numOffsetx / 5), Camera.main.orthographicSize * (1 - 2 * numOffsety / 5), 6);
        transform.parent = cam.transform;
        transform.localScale = new Vector3((cam.GetComponent<Camera>().orthographicSize / 5) * sfactor * score * 80 * Camera.main.aspect, (cam.GetComponent<Camera>().orthographicSize / 5) * sfactor/3 , 1);

    }


    // Update is called once per frame
    void Update()
    {

        score = drawer.GetComponent<DrawerArc>().comboTime / combTimeMax;

        // With orthographic size 5 and aspect 0.5: x = 2.5 × (-1 + 0.06) = -2.35 and y = 5 × (1 −
        // 0.12) = 4.4. The bar width becomes 1.5 × 80 × 0.5 × score = 60 × score and its height
        // 0.5.
        transform.localPosition = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (-1 + numOffsetx / 5), Camera.main.orthographicSize * (1 - 2 * numOffsety / 5), 6);
        transform.localScale = new Vector3((cam.GetComponent<Camera>().orthographicSize / 5) * sfactor * score * 80 * Camera.main.aspect, (cam.GetComponent<Camera>().orthographicSize / 5) * sfactor/3, 1);

    }

    public void saveScore()
    {
        PlayerPrefs.SetInt("COP", StoreCont.packSelected);
        PlayerPrefs.SetFloat("COMBMET", score);
    }

    float numOffsetx = 0.2f;
    float numOffsety = 0.2f;
    float numspace = 0.14f;
    float sfactor = 1.5f;

}
