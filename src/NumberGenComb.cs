/*
 * Shows the combo multiplier from DrawerArc in the top-left corner as a fixed symbol sprite with
 * the value's digits to its left. Start restores the last saved combo only when it was saved for
 * the currently selected pack. Update reads comboMult each frame, rebuilds the sprite objects when
 * the digit count changes, and re-places and rescales all of them. saveScore stores the value
 * together with its pack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NumberGenComb : MonoBehaviour
{
    [SerializeField]
    private GameObject numberPrefab, cam, drawer;
    private int score,newscore;
    private GameObject[] nums;
    private int dig;
    [SerializeField]
    private Sprite[] numbers = new Sprite[11];
    /// <summary>
    /// x is measured from the left edge: after sfactor, -1 + 1.5 / 5 puts the symbol at 0.7 of the
    /// half-width left of centre.
    /// </summary>
    private float numOffsetx = 1.0f, numOffsety = 0.2f, numspace = 0.14f, sfactor = 1.5f;
    


    void Start()
    {
        // The stored combo is used only if "COP" matches the selected pack, and it is held to at
        // least 1; any other pack starts at 1.
        if (PlayerPrefs.GetInt("COP") == StoreCont.packSelected)
        {
            score = Mathf.Max(PlayerPrefs.GetInt("COMB"), 1);
        }
        else
        {
            score = 1;
        }
        numOffsetx *= sfactor;
        numOffsety *= sfactor;
        numspace *= sfactor;
        // One slot for the symbol plus one per digit, so a combo of 12 needs 3 slots.
        nums = new GameObject[Mathf.FloorToInt(Mathf.Log10(Mathf.Max(score, 1))) + 2];
        Vector3 glob = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * ( -1+ numOffsetx / 5) - 0 * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
        Quaternion rot = Quaternion.identity;
        nums[0] = Instantiate(numberPrefab, glob, rot);
        dig = 10;
        nums[0].GetComponent<SpriteRenderer>().sprite = numbers[dig];
        nums[0].transform.parent = cam.transform;

        for (int i = 0; Mathf.Pow(10, i) <= Mathf.Max(score, 1); i++)
        {
            // Digit i sits in slot i + 1 and is shifted a further numspace (0.21 after sfactor)
            // times orthographicSize / 5 to the left for each step, so the ones digit sits next to
            // the symbol.
            glob = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (-1 +  numOffsetx / 5) - (i+1) * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
            nums[i+1] = Instantiate(numberPrefab, glob, rot);
            dig = Mathf.FloorToInt((score % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i)));
            nums[i+1].GetComponent<SpriteRenderer>().sprite = numbers[dig];
            nums[i + 1].transform.parent = cam.transform;
        }
    }

    void Update()
    {
        score = drawer.GetComponent<DrawerArc>().comboMult;
        // The length includes the extra symbol slot, so it is digits + 2. The digits are rebuilt
        // whenever their count changes, up or down.
        if (Mathf.FloorToInt(Mathf.Log10(Mathf.Max(score, 1))) + 2 != nums.Length)
        {
            for (int h = 0; h < nums.Length; h++)
            {
                Destroy(nums[h]);
            }
            nums = new GameObject[Mathf.FloorToInt(Mathf.Log10(Mathf.Max(score, 1))) + 2];
            Vector3 glob = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (-1 + numOffsetx / 5) - 0 * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
            Quaternion rot = Quaternion.identity;
            nums[0] = Instantiate(numberPrefab, glob, rot);
            dig = 10;
            nums[0].GetComponent<SpriteRenderer>().sprite = numbers[dig];
            nums[0].transform.parent = cam.transform;

            for (int i = 0; Mathf.Pow(10, i) <= Mathf.Max(score, 1); i++)
            {
                glob = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (-1 +  numOffsetx / 5) - (i + 1) * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
                nums[1 + i] = Instantiate(numberPrefab, glob, rot);
                // These sprites are overwritten in the same frame by the loop below, which uses
                // score itself.
                dig = Mathf.FloorToInt(((score + 1) % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i)));
                nums[1 + i].GetComponent<SpriteRenderer>().sprite = numbers[dig];
                nums[1 + i].transform.parent = cam.transform;
            }
            
        }

        // Slot 0 is set back to the symbol and re-placed every frame, like the digits.
        dig = 10;
        nums[0].GetComponent<SpriteRenderer>().sprite = numbers[dig];
        nums[0].transform.localPosition = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (-1 + numOffsetx / 5) - 0 * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
        nums[0].transform.localScale = new Vector3(cam.GetComponent<Camera>().orthographicSize / 5 * sfactor, cam.GetComponent<Camera>().orthographicSize / 5 * sfactor, 1.0f);

        for (int i = 0; Mathf.Pow(10, i) <= Mathf.Max(score, 1); i++)
        {
            dig = Mathf.FloorToInt((score % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i)));
            nums[i+1].GetComponent<SpriteRenderer>().sprite = numbers[dig];
            nums[i+1].transform.localPosition = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (-1 +  numOffsetx / 5) - (i + 1) * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
            nums[i+1].transform.localScale = new Vector3(cam.GetComponent<Camera>().orthographicSize / 5 * sfactor, cam.GetComponent<Camera>().orthographicSize / 5 * sfactor, 1.0f);
        }
    }
    /// <summary>
    /// Saves the pack along with the value so that Start can reject a combo saved for another pack.
    /// </summary>
    public void saveScore()
    {
        PlayerPrefs.SetInt("COP", StoreCont.packSelected);
        PlayerPrefs.SetInt("COMB", score);
    }
}
