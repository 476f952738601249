using UnityEngine;

public class OrientContTut : MonoBehaviour {
    private int opt;

    // Use this for initialization
    void Start () {
            // The tutorial is always shown in portrait, whatever the saved option says.
            Screen.orientation = ScreenOrientation.Portrait;
	} 
	
	// Update is called once per frame
	void Update () {

	}
}
