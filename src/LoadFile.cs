using UnityEngine;

public class LoadFile : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		SaveLoad.Load();
	}

	void Start(){

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
