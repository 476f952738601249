using UnityEngine;

/// <summary>
/// Persists across scene loads; packSelected carries the chosen 1-based pack between scenes.
/// </summary>
public class StoreCont : MonoBehaviour {
	public static int packSelected;
	public static StoreCont instance = null;
	// Use this for initialization
	void Awake () {
		// The first instance is kept; a copy that a reloaded scene brings in is destroyed.
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start(){

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
