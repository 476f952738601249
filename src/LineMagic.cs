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
		// Random.value can reach 1, which would index one past the last sprite.
		GetComponent<SpriteRenderer>().sprite = pics[Mathf.FloorToInt(Random.value * pics.Length)];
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
