/*
 * Places copies of magPrefab in an evenly spaced row along this object's rotated x axis, centred
 * on it. Each copy is parented here and linked to this object, so LineMagic copies its color and
 * is destroyed once the link is gone.
 */
using UnityEngine;

public class SpawnLineSigils : MonoBehaviour {

	[SerializeField]
	GameObject magPrefab;

	float spacing = 20;

	// Use this for initialization
	void Start () {

		float scale = transform.localScale.x;

		// Example: a scale of 1 gives floor(22.5) = 22, an even count, so 11 pairs sit at ±0.1,
		// ±0.3 … ±2.1. A scale of 0.5 gives 11, which places one copy at the centre plus 5 on each
		// side at ±0.2 … ±1.0.
		int num = Mathf.FloorToInt(450 * scale / spacing);

		if (num % 2 == 0) {

			for (int i = 1; i <= num / 2; i++) {
				// Rotating the 0.2-unit step by the object's rotation lays the row along the
				// line's direction.
				GameObject magis = Instantiate(magPrefab, gameObject.transform.position + (i - 0.5f) * (gameObject.transform.rotation * new Vector3(spacing / 100, 0, 0)), gameObject.transform.rotation);
				magis.transform.SetParent(transform);
				magis.GetComponent<LineMagic>().linkLine(gameObject);

				magis = Instantiate(magPrefab, gameObject.transform.position - (i - 0.5f) * (gameObject.transform.rotation * new Vector3(spacing / 100, 0, 0)), gameObject.transform.rotation);
				magis.transform.SetParent(transform);
				magis.GetComponent<LineMagic>().linkLine(gameObject);

			}

		} else {

			GameObject magis = Instantiate(magPrefab, gameObject.transform.position, gameObject.transform.rotation);
			magis.transform.SetParent(transform);
			magis.GetComponent<LineMagic>().linkLine(gameObject);

			for (int i = 1; i <= (num - 1) / 2; i++) {
				magis = Instantiate(magPrefab, gameObject.transform.position + i * (gameObject.transform.rotation * new Vector3(spacing / 100, 0, 0)), gameObject.transform.rotation);
				magis.transform.SetParent(transform);
				magis.GetComponent<LineMagic>().linkLine(gameObject);

				magis = Instantiate(magPrefab, gameObject.transform.position - i * (gameObject.transform.rotation * new Vector3(spacing / 100, 0, 0)), gameObject.transform.rotation);
				magis.transform.SetParent(transform);
				magis.GetComponent<LineMagic>().linkLine(gameObject);

			}

		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
