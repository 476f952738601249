/*
 * Shows the best arcade score for the selected pack as digit sprites below the live score row.
 * Start loads the stored value from PlayerPrefs under "HS" plus the pack number. Update raises it
 * whenever DrawerArc reports a higher score and redraws the digits the same way as the live score,
 * and saveScore writes the current value back.
 */
using UnityEngine;

public class NumberGenArcHigh : MonoBehaviour
{
    [SerializeField]
    private GameObject numberPrefab, cam, drawer;
    private int score, newscore;
    private GameObject[] nums;
    [SerializeField]
    private Sprite[] numbers = new Sprite[10];
    private float numOffsetx = 0.2f, numOffsety = 0.2f, numspace = 0.14f, sfactor=1.5f;
    


    void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, which shows as a single 0.
        score = PlayerPrefs.GetInt("HS"+StoreCont.packSelected);
        numOffsetx *= sfactor;
        numOffsety *= sfactor;
        numspace *= sfactor;
        nums = new GameObject[Mathf.FloorToInt(Mathf.Log10(Mathf.Max(score, 1))) + 1];
        for (int i = 0; Mathf.Pow(10, i) <= Mathf.Max(score, 1); i++)
        {
            // y uses twice numOffsety: with sfactor applied that is orthographicSize * (1 - 0.6 /
            // 5), or 0.88 of the half-height, one row below the live score at 0.94.
            Vector3 glob = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (1 - numOffsetx / 5) - i * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - 2*numOffsety / 5), 6.0f);
            Quaternion rot = Quaternion.identity;
            nums[i] = Instantiate(numberPrefab, glob, rot);
            int dig = Mathf.FloorToInt((score % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i)));
            nums[i].GetComponent<SpriteRenderer>().sprite = numbers[dig];
            nums[i].transform.parent = cam.transform;
        }
    }

    void Update()
    {
        newscore = drawer.GetComponent<DrawerArc>().score;
        // Keeps the larger of the stored and live score, so the value never drops while this
        // object runs.
        if (newscore > score)
        {
            score = newscore;
        }
        // Digit objects are rebuilt only when the digit count grows, and here that is the only way
        // it can change, because score never falls.
        if (Mathf.FloorToInt(Mathf.Log10(Mathf.Max(score, 1))) + 1 > nums.Length)
        {
            for (int h = 0; h < nums.Length; h++)
            {
                Destroy(nums[h]);
            }
            nums = new GameObject[Mathf.FloorToInt(Mathf.Log10(Mathf.Max(score, 1))) + 1];
            for (int i = 0; Mathf.Pow(10, i) <= Mathf.Max(score, 1); i++)
            {
                Vector3 glob = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (1 - numOffsetx / 5) - i * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - 2*numOffsety / 5), 6.0f);
                Quaternion rot = Quaternion.identity;
                nums[i] = Instantiate(numberPrefab, glob, rot);
                int dig = Mathf.FloorToInt(((score + 1) % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i)));
                nums[i].GetComponent<SpriteRenderer>().sprite = numbers[dig];
                nums[i].transform.parent = cam.transform;
            }
        }
        for (int i = 0; Mathf.Pow(10, i) <= Mathf.Max(score, 1); i++)
        {
            int dig = Mathf.FloorToInt((score % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i)));
            nums[i].GetComponent<SpriteRenderer>().sprite = numbers[dig];
            nums[i].transform.localPosition = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (1 - numOffsetx / 5) - i * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - 2*numOffsety / 5), 6.0f);
            nums[i].transform.localScale = new Vector3(cam.GetComponent<Camera>().orthographicSize / 5 * sfactor, cam.GetComponent<Camera>().orthographicSize / 5 * sfactor, 1.0f);
        }
    }
    /// <summary>
    /// Stores whatever score holds now; nothing in this class calls it.
    /// </summary>
    public void saveScore()
    {
        PlayerPrefs.SetInt("HS" + StoreCont.packSelected, score);
    }
}
