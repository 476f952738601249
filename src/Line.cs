using UnityEngine;

public class Line {
	public float x1, y1, x2, y2;
	public GameObject inst;
	public bool ordered;
	/// <summary>
	/// Stores the end with the smaller y as x1,y1; ordered records whether the arguments already
	/// came in that order. Equal y counts as unordered, so the ends are swapped.
	/// </summary>
	public Line(float x1p, float y1p, float x2p, float y2p){
		// if y1 < y2; x1,y1 is the back/closer end of the line, x2,y2 is the front/farther
		if (y1p < y2p) {
			ordered = true;
			x1 = x1p; y1 = y1p;
			x2 = x2p; y2 = y2p;
			inst = null;
		} else {
			ordered = false;
			x1 = x2p; y1 = y2p;
			x2 = x1p; y2 = y1p;
			inst = null;
		}
	}
	/// <summary>
	/// Joins the leading end of a to the trailing end of b, as chosen by ordered; the result is
	/// re-sorted by y.
	/// </summary>
	public static Line operator+ (Line a, Line b){
		// takes two vectors and outputs the combined segment with appropriate ordering
		if (a.ordered) {
			if(b.ordered){
				return new Line(a.x2, a.y2, b.x1, b.y1);
			}else{
				return new Line(a.x2, a.y2, b.x2, b.y2);
			}
		}else{
			if(b.ordered){
				return new Line(a.x1, a.y1, b.x1, b.y1);
			}else{
				return new Line(a.x1, a.y1, b.x2, b.y2);
			}
		}
	}
	/// <summary>
	/// Mirror of +, joining the other ends of a and b.
	/// </summary>
	public static Line operator- (Line b, Line a){
		// takes two vectors and outputs the combined segment with an appropriate direction
		if (a.ordered) {
			if(b.ordered){
				return new Line(a.x1, a.y1, b.x2, b.y2);
			}else{
				return new Line(a.x1, a.y1, b.x1, b.y1);
			}
		}else{
			if(b.ordered){
				return new Line(a.x2, a.y2, b.x2, b.y2);
			}else{
				return new Line(a.x2, a.y2, b.x1, b.y1);
			}
		}
	}
	/// <summary>
	/// Flips only the ordered flag; the coordinates stay in place. The passed Line itself is
	/// changed and returned.
	/// </summary>
	public static Line operator- (Line a){
		a.ordered = !a.ordered;
		return a;
	}
}
