/*
 * Acts as a draggable knob on a music volume slider line. Its x position maps linearly to a volume
 * from 0 to 1, which is stored in PlayerPrefs as VolumeM, defaults to 1, and is restored on Start.
 * When a drag ends, soundSamp applies the volume to the shared Music instance, saves it and plays
 * a sample clip.
 */
using UnityEngine;

public class MusicSign : MonoBehaviour {
	[SerializeField]
	private AudioClip glob;
	private bool dragging;
	private Vector3 pos;
	[SerializeField]
	private GameObject Line;
	private float width;
	private Vector3 offset;

	// Use this for initialization
	void Start () {
	
		dragging = false;
		// Ignoring the listener volume lets the sample clip sound even when the global listener
		// volume is low.
		GetComponent<AudioSource>().ignoreListenerVolume = true;
		width = Line.GetComponent<SpriteRenderer>().bounds.size.x;
		
		if (!PlayerPrefs.HasKey("VolumeM"))
		{
			PlayerPrefs.SetFloat("VolumeM", 1);
		}
		
		// Knob x = (volume − 0.5) × width, so volume 1 puts it at the right end, +width/2, around
		// world x 0.
		gameObject.transform.position = new Vector3((PlayerPrefs.GetFloat("VolumeM") - 0.5f) * width, gameObject.transform.position.y, 0);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (dragging)
		{
			pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			gameObject.transform.position = new Vector3(Mathf.Clamp(pos.x + offset.x, -width/2, width/2), gameObject.transform.position.y, 0);
		}


		if (Inp.getHitDown(gameObject))
		{
			dragging = true;
			// Keeps the offset between knob and pointer so the knob does not jump to the finger.
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition); 
		}

		if (Inp.getHitUp(gameObject))
		{
			dragging = false;
			soundSamp();
		}

		// Also ends the drag when every touch has gone, even if the finger was lifted off the
		// knob.
		if (dragging && !Inp.getHitGlob())
		{
			dragging = false;
			soundSamp();
		}

		
	}
	
	public void soundSamp()
	{
		// Inverts the mapping used in Start: x = -width/2 gives 0, x = 0 gives 0.5, and x =
		// +width/2 gives 1.
		Music.instance.GetComponent<AudioSource>().volume = (gameObject.transform.position.x/width + 0.5f);
		PlayerPrefs.SetFloat("VolumeM", (gameObject.transform.position.x/width + 0.5f));
		GetComponent<AudioSource>().PlayOneShot(glob);
	}
	
}
