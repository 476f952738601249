using UnityEngine;

public class ToggleScreen : MonoBehaviour {
    [SerializeField]
    private int cutoff;
	// Use this for initialization
	void Awake () {
        // A saved "full" value above cutoff selects windowed mode. An unset key reads as 0, which
        // gives fullscreen whenever cutoff is 0 or more.
        if(PlayerPrefs.GetInt("full") > cutoff)
        {
            Screen.fullScreen = false;
        }
        else
        {
            Screen.fullScreen = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
