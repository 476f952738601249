using UnityEngine;

/// <summary>
/// The puzzle packs; LevelData.packar[p] is pack p + 1.
/// </summary>
public class LevelData {
	// The seven colours of DrawerArc's col.
	static Color pink = new Color32(255, 67, 197, 255);
	static Color cyan = new Color32(124, 233, 254, 255);
	static Color yellow = new Color32(254, 255, 153, 255);
	static Color green = new Color32(204, 255, 153, 255);
	static Color purple = new Color32(186, 128, 253, 255);

	public static Pack[] packar = new Pack[2];

	static LevelData(){
		packar[0] = new Pack();
		// A single line
		packar[0].add(new Line[] { new Line(0, 0, 4, 0) }, new Circ[0],
			new Sign[] { new Sign(0, 0, pink, 1), new Sign(0, 0, pink, 1) });
		// Two lines meeting at a shared end
		packar[0].add(new Line[] { new Line(0, 0, 2, 3), new Line(2, 3, 4, 0) }, new Circ[0],
			new Sign[] { new Sign(0, 0, cyan, 2), new Sign(0, 0, cyan, 2), new Sign(0, 0, cyan, 2) });
		// Two lines crossing; the crossing takes a sigil of both colours
		packar[0].add(new Line[] { new Line(0, 0, 4, 4), new Line(0, 4, 4, 0) }, new Circ[0],
			new Sign[] { new Sign(0, 0, pink, 1) + new Sign(0, 0, cyan, 2), new Sign(0, 0, pink, 1), new Sign(0, 0, cyan, 2) });
		// A circle crossed by a line
		packar[0].add(new Line[] { new Line(0, 0, 4, 0) }, new Circ[] { new Circ(2, 0, 1.5f) },
			new Sign[] { new Sign(0, 0, yellow, 3), new Sign(0, 0, yellow, 3) });
		// A triangle, each side its own colour
		packar[0].add(new Line[] { new Line(0, 0, 4, 0), new Line(4, 0, 2, 3), new Line(2, 3, 0, 0) }, new Circ[0],
			new Sign[] { new Sign(0, 0, pink, 1) + new Sign(0, 0, green, 4), new Sign(0, 0, pink, 1) + new Sign(0, 0, cyan, 2), new Sign(0, 0, cyan, 2) + new Sign(0, 0, green, 4) });
		// A square with a diagonal: more sigils than fit one row
		packar[0].add(new Line[] { new Line(0, 0, 4, 0), new Line(4, 0, 4, 4), new Line(4, 4, 0, 4), new Line(0, 4, 0, 0), new Line(0, 0, 4, 4) }, new Circ[0],
			new Sign[] { new Sign(0, 0, purple, 4), new Sign(0, 0, purple, 4), new Sign(0, 0, purple, 4), new Sign(0, 0, purple, 4) });

		packar[1] = new Pack();
		// A circle with a cross
		packar[1].add(new Line[] { new Line(-3, 0, 3, 0), new Line(0, -3, 0, 3) }, new Circ[] { new Circ(0, 0, 2) },
			new Sign[] { new Sign(0, 0, pink, 1), new Sign(0, 0, pink, 1), new Sign(0, 0, cyan, 2), new Sign(0, 0, cyan, 2) });
		// Two touching circles, each crossed by a line
		packar[1].add(new Line[] { new Line(0, -2, 0, 2), new Line(3, -2, 3, 2) }, new Circ[] { new Circ(0, 0, 1.5f), new Circ(3, 0, 1.5f) },
			new Sign[] { new Sign(0, 0, pink, 1) + new Sign(0, 0, cyan, 2), new Sign(0, 0, pink, 1), new Sign(0, 0, pink, 1), new Sign(0, 0, cyan, 2), new Sign(0, 0, cyan, 2) });
		// Three lines through one point
		packar[1].add(new Line[] { new Line(0, 0, 4, 4), new Line(0, 4, 4, 0), new Line(2, 0, 2, 4) }, new Circ[0],
			new Sign[] { new Sign(0, 0, pink, 1) + new Sign(0, 0, cyan, 2) + new Sign(0, 0, green, 3), new Sign(0, 0, pink, 1), new Sign(0, 0, cyan, 2), new Sign(0, 0, green, 3) });
	}
}
