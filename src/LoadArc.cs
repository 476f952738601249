using UnityEngine;

/// <summary>
/// Loads the arcade save when its scene starts.
/// </summary>
public class LoadArc : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SaveLoad.LoadArc();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
