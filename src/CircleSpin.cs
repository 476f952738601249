using UnityEngine;

public class CircleSpin : MonoBehaviour {
    [SerializeField]
    private float rot=2f;
    private float speedmod;
	// Use this for initialization
	void Start () {
        // Random starting angle between 0 and 6 degrees.
        gameObject.transform.Rotate(new Vector3(0, 0, UnityEngine.Random.value * 6));
        // The first power is always 1, so speedmod is +1 or -1 with equal chance, which sets only
        // the spin direction.
        speedmod = Mathf.Pow(UnityEngine.Random.value, 0)*Mathf.Pow(-1, (Mathf.Floor(UnityEngine.Random.value * 2)));
	}
	
	// Update is called once per frame
	void Update () {
        gameObject.transform.Rotate(new Vector3(0, 0, speedmod * rot * Time.deltaTime));
	}
}
