/*
 * Holds a positioned sign with parallel color and sig arrays, wrapping single values in
 * one-element arrays; + merges two signs.
 */
using UnityEngine;

public class Sign {
	public float x, y;
	public Color[] color;
	public int[] sig;
	public GameObject inst;
	public Sign(float xp, float yp, Color colorp, int sigp){
		x = xp; y = yp;
		color = new Color[1];
		color[0] = colorp;
		sig = new int[1];
		sig[0] = sigp;
		inst = null;
	}
	public Sign(float xp, float yp, Color[] colorp, int[] sigp){
		x = xp; y = yp;
		color = colorp;
		sig = sigp;
		inst = null;
	}
	public void SetObj(GameObject obj){
		inst = obj;
	}
	/// <summary>
	/// The new sign shares, not copies, this sign's color and sig arrays.
	/// </summary>
	public Sign copy(){
		return new Sign(x, y, this.color, this.sig);
	}
	/// <summary>
	/// Adds the positions and concatenates entries, a's first: one from a plus two from b gives b's
	/// at indices 1 and 2.
	/// </summary>
	public static Sign operator + (Sign a, Sign b){
		Color[] c = new Color[a.color.Length + b.color.Length];
		int[] g = new int[a.sig.Length + b.sig.Length];
		for (int i = 0; i < a.color.Length; i++) {
			c[i] = a.color[i];
			g[i] = a.sig[i];
		}
		for (int i = 0; i < b.color.Length; i++) {
			c[a.color.Length + i] = b.color[i];
			g[a.color.Length + i] = b.sig[i];
		}
		return new Sign(a.x + b.x, a.y+b.y, c, g);
	}
}
