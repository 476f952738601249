using UnityEngine;

public class Circ {
	public float x, y, r;
	public GameObject inst;
	/// <summary>
	/// inst starts null; the other fields are kept as given.
	/// </summary>
	public Circ(float xp, float yp, float rp){
		x = xp; y = yp;
		r = rp;
		inst = null;
	}
}
