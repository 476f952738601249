using UnityEngine;

public class Level {
	public Line[] linear;
	public Circ[] circar;
	public Sign[] signar;
	/// <summary>
	/// The three arrays are kept by reference, not copied.
	/// </summary>
	public Level(Line[] linearp, Circ[] circarp, Sign[] signarp){
		linear = linearp;
		circar = circarp;
		signar = signarp;
	}
}
