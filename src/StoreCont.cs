using UnityEngine;

/// <summary>
/// Persists across scene loads; packSelected carries the chosen 1-based pack between scenes.
/// </summary>
public class StoreCont : MonoBehaviour {
	public static int packSelected;
	public static StoreCont instance = null;
	// Use this for initialization
	void Awake () {
		// A later instance replaces the reference but the earlier object is not destroyed.
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start(){

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
