using UnityEngine;

/// <summary>
/// The arcade fields; packar[0].levels[i] is played as pack 101 + i.
/// </summary>
public class ArcadeData {
	public static Pack[] packar = new Pack[1];

	static ArcadeData(){
		packar[0] = new Pack();
		// A grid with two rings
		packar[0].add(new Line[] { new Line(-4, -3, 4, -3), new Line(-4, 0, 4, 0), new Line(-4, 3, 4, 3), new Line(-3, -4, -3, 4), new Line(0, -4, 0, 4), new Line(3, -4, 3, 4) },
			new Circ[] { new Circ(0, 0, 2), new Circ(0, 0, 4) }, new Sign[0]);
		// A star with rings on its arms
		packar[0].add(new Line[] { new Line(-4, -4, 4, 4), new Line(-4, 4, 4, -4), new Line(-4, 0, 4, 0), new Line(0, -4, 0, 4) },
			new Circ[] { new Circ(0, 0, 3), new Circ(2, 2, 1.5f), new Circ(-2, -2, 1.5f), new Circ(2, -2, 1.5f) }, new Sign[0]);
	}
}
