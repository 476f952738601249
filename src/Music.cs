/*
 * Keeps one music player alive across scene loads and destroys any later copies. Its volume comes
 * from VolumeM, while VolumeS sets the listener volume, which this source ignores.
 */
using UnityEngine;

public class Music : MonoBehaviour 
{
	public static GameObject instance = null;
    void Awake()
	{
		if (instance == null)
		{
			instance = gameObject;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		GetComponent<AudioSource>().ignoreListenerVolume = true;
		if (PlayerPrefs.HasKey("VolumeM")) 
		{
			GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("VolumeM");
		}
		if (PlayerPrefs.HasKey("VolumeS")) 
		{
			AudioListener.volume = PlayerPrefs.GetFloat("VolumeS");
		}
	}

	void Update () 
	{

	}
}
