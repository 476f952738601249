using UnityEngine;

/// <summary>
/// A decorative mark that copies its line's colour each frame and removes itself once the line is
/// gone.
/// </summary>
public class LineMagic : MonoBehaviour {

	[SerializeField]
	Sprite[] pics = new Sprite[3];

	GameObject line;

	// Use this for initialization
	void Start () {
		// Random.value can reach 1, so the index is held to the last sprite.
		GetComponent<SpriteRenderer>().sprite = pics[Mathf.Min(Mathf.FloorToInt(Random.value * pics.Length), pics.Length - 1)];
	}
	
	// Update is called once per frame
	void Update () {
		if (line != null) {
			GetComponent<SpriteRenderer>().color = line.GetComponent<SpriteRenderer>().color;
		} else {
			Destroy(gameObject);
		}
	}

	public void linkLine(GameObject linep) {
		line = linep;
	}
}
