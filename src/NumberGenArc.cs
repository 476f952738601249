/*
 * Draws the current arcade score from DrawerArc as digit sprites in the top-right corner, parented
 * to the camera. Start shows a single 0. Each frame Update reads the score, rebuilds the digit
 * objects when the score needs more digits than exist, then sets every digit's sprite, position
 * and scale.
 */
using UnityEngine;

public class NumberGenArc : MonoBehaviour
{
    [SerializeField]
    private GameObject numberPrefab, cam, drawer;
    private int score;
    private GameObject[] nums;
    [SerializeField]
    private Sprite[] numbers = new Sprite[10];
    private float numOffsetx = 0.2f, numOffsety = 0.2f, numspace = 0.14f, sfactor=1.5f;
   


    void Start()
    {
        // Offsets and spacing are scaled by sfactor once, so this row is 1.5 times the size of the
        // level row and numspace becomes 0.21.
        numOffsetx*= sfactor;
        numOffsety *= sfactor;
        numspace *= sfactor;
        score = 0;
        // The digit count is taken from score, held to at least 1, so a score of 0 still gets one
        // digit.
        nums = new GameObject[Mathf.FloorToInt(Mathf.Log10(Mathf.Max(score, 1))) + 1];
        for (int i = 0; Mathf.Pow(10, i) <= Mathf.Max(score, 1); i++)
        {
            Vector3 glob = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (1 - numOffsetx / 5) - i * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
            Quaternion rot = Quaternion.identity;
            nums[i] = Instantiate(numberPrefab, glob, rot);
            int dig = Mathf.FloorToInt((score % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i)));
            nums[i].GetComponent<SpriteRenderer>().sprite = numbers[dig];
            nums[i].transform.parent = cam.transform;
        }
    }

    void Update()
    {
        score = drawer.GetComponent<DrawerArc>().score;
        // Rebuilds only when the digit count grows, destroying the old objects before creating the
        // new ones.
        if (Mathf.FloorToInt(Mathf.Log10(Mathf.Max(score, 1))) + 1 > nums.Length)
        {
            for(int h = 0; h < nums.Length; h++)
            {
                Destroy(nums[h]);
            }
            nums = new GameObject[Mathf.FloorToInt(Mathf.Log10(Mathf.Max(score, 1))) + 1];
            for (int i = 0; Mathf.Pow(10, i) <= Mathf.Max(score, 1); i++)
            {
                Vector3 glob = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (1 - numOffsetx / 5) - i * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
                Quaternion rot = Quaternion.identity;
                nums[i] = Instantiate(numberPrefab, glob, rot);
                // Sprites set here are replaced in the same frame by the loop below, which takes
                // its digits from score.
                int dig = Mathf.FloorToInt(((score + 1) % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i)));
                nums[i].GetComponent<SpriteRenderer>().sprite = numbers[dig];
                nums[i].transform.parent = cam.transform;
            }
        }
        // For example, a score of 9 shows one digit and 10 shows two.
        for (int i = 0; Mathf.Pow(10, i) <= Mathf.Max(score, 1); i++)
        {
            // Digit i is score mod 10^(i+1) over 10^i, floored; a score of 307 gives 7, 0 and 3
            // from right to left.
            int dig = Mathf.FloorToInt((score % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i)));
            nums[i].GetComponent<SpriteRenderer>().sprite = numbers[dig];
            nums[i].transform.localPosition = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (1 - numOffsetx / 5) - i * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
            nums[i].transform.localScale = new Vector3(cam.GetComponent<Camera>().orthographicSize / 5 * sfactor, cam.GetComponent<Camera>().orthographicSize / 5 * sfactor, 1.0f);
        }
    }
}
