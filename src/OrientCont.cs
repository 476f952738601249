/*
 * Sets the screen orientation once at start from the saved OptionsLock value: 1 locks portrait, 2
 * locks landscape right, and any other value, including an unset 0, allows auto-rotation.
 */
using UnityEngine;

public class OrientCont : MonoBehaviour {
    private int opt;

    // Use this for initialization
    void Start () {
        opt = PlayerPrefs.GetInt("OptionsLock");
        if (opt == 1)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
        else if (opt == 2)
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
        else
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
	}
	
	// Update is called once per frame
	void Update () {

	}
}
