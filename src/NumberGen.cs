/*
 * Shows the selected level plus one as a row of digit sprites in the top-right corner, parented to
 * the camera. Start builds one object per digit, and Update re-places and rescales them each frame
 * to follow the camera's size and aspect.
 */
using UnityEngine;

public class NumberGen : MonoBehaviour
{
    [SerializeField]
    private GameObject numberPrefab, cam;
    private int level;
    private GameObject[] nums;
    [SerializeField]
    private Sprite[] numbers = new Sprite[10];
    private float numOffsetx = 0.2f, numOffsety = 0.2f, numspace = 0.14f;
    

    void Start()
    {
        
        level = LevelTileSpawner.levelselect;
        // One object per decimal digit of level + 1: level 41 shows 42, which has two digits.
        nums = new GameObject[Mathf.FloorToInt(Mathf.Log10(level + 1)) + 1];
        for (int i = 0; Mathf.Pow(10, i) <= level + 1; i++)
        {
            Vector3 glob = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (1 - numOffsetx / 5) - i * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
            Quaternion rot = Quaternion.identity;
            nums[i] = Instantiate(numberPrefab, glob, rot);
            // Digit i is (level + 1) mod 10^(i+1) divided by 10^i, floored. For 42, i = 0 gives 2
            // and i = 1 gives 4, and each higher digit is placed numspace further left.
            int dig = Mathf.FloorToInt(((level + 1) % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i)));
            nums[i].GetComponent<SpriteRenderer>().sprite = numbers[dig];
            nums[i].transform.parent = cam.transform;
        }
    }

    void Update()
    {
        for (int i = 0; Mathf.Pow(10, i) <= level + 1; i++)
        {
            nums[i].transform.localPosition = new Vector3(Camera.main.orthographicSize * Camera.main.aspect * (1 - numOffsetx / 5) - i * numspace * Camera.main.orthographicSize / 5, Camera.main.orthographicSize * (1 - numOffsety / 5), 6.0f);
            nums[i].transform.localScale = new Vector3(cam.GetComponent<Camera>().orthographicSize / 5, cam.GetComponent<Camera>().orthographicSize / 5, 1.0f);
        }
    }
}
