/*
 * Runs an arcade round. Start loads one level's line segments and circles, fits the camera and
 * backgrounds around their bounding box, and either restores a saved round or starts a fresh one.
 * Each frame, Update reveals one more random component while fewer are drawn than a score-driven
 * target. refreshNodes then rebuilds every node from scratch at endpoints and at line-line,
 * line-circle and circle-circle intersections, and merges near duplicates. While no finger touches
 * the screen, isDone starts remLineScore for each finished component, which fades it over about a
 * second, removes it with its signs and adds combo-scaled points. Lines and circles share the flag
 * arrays totdrew, waiting and fadep: lines come first, then circle i sits at lines.Length + i.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//main class to create and generate arcade levels
public class DrawerArc : MonoBehaviour
{
	/// <summary>
	/// Each prefab is paired by index with circSize and circcrop, so no more than three prefabs can
	/// be used, matching the three circcrop entries.
	/// </summary>
	[SerializeField] GameObject[] circPrefab;
	[SerializeField] GameObject linePrefab;
	[SerializeField] GameObject nodePrefab;
	[SerializeField] GameObject signPrefab;
	[SerializeField] GameObject flashPrefab;
	[SerializeField] GameObject cam;
	[SerializeField] GameObject[] background;
	[SerializeField] GameObject fade;
	[SerializeField] GameObject spawner;
	[SerializeField] GameObject num;

	//generation data
	Color[] col = new Color[7];
	/// <summary>
	/// Bounding box of the level, set by getCord; getCord only seeds these when there is at least
	/// one line or circle.
	/// </summary>
	float minx;
	float miny;
	float maxx;
	float maxy;
	int signNum;
	int rowsNum;
	int rowsLen;
	/// <summary>
	/// getCord gives mid and premid the same centre; setEnd places its flashes at premid.
	/// </summary>
	Vector2 mid;
	Vector2 premid;
	Vector2 span;
	/// <summary>
	/// Mean of the span's width and height; setEnd scales its flashes from it.
	/// </summary>
	float spanf;
	/// <summary>
	/// Set once saveSigns has run, so the state is written at most once per round.
	/// </summary>
	bool saved;
	/// <summary>
	/// predone turns true as soon as setEnd runs, and done follows one second later in fadeDelay;
	/// Update lets a new touch leave the round once either is set.
	/// </summary>
	bool done;
	bool predone;
	float asp;
	/// <summary>
	/// Aspect at the last layout fit; Update compares it at two decimals.
	/// </summary>
	float aspold;
	/// <summary>
	/// Distance tolerance for the intersection tests, added around segment bounds and circle radii.
	/// </summary>
	float err = 0.2f; //error
	float[] circcrop = { 0.13f, 0.28f, 0.56f }; //amount of rescale for circle
	/// <summary>
	/// remNode merges nodes that are closer than this on both the x and y axes.
	/// </summary>
	float nodeerr = 0.2f; //node error
	Level lvl;
	List<GameObject> nodes = new List<GameObject>(); //stores nodes
	/// <summary>
	/// Entries can become null once their objects are destroyed; refreshNodes prunes them.
	/// </summary>
	public List<GameObject> signs = new List<GameObject>(); //stores rune gameobjects

	//level generation
	Line[] lines;
	/// <summary>
	/// Each Line holds x1, y1, x2, y2 and each Circ holds x, y, r; both keep their spawned
	/// GameObject in inst, which is set to null when the component is removed.
	/// </summary>
	Circ[] circs;
	float[] signpointsx;
	float[] signpointsy;
	Vector2 lineSize;
	/// <summary>
	/// Half the sprite bounds of each circle prefab, filled in Start; drawC treats the x half as
	/// the prefab's radius.
	/// </summary>
	Vector2[] circSize;
	/// <summary>
	/// Index of the circle prefab chosen by drawC.
	/// </summary>
	int k;

	//level data
	int totlincirc; //total linear components
	public bool[] totdrew; //whether linear components are drawn or not
	public bool[] waiting; //whether linear components are waiting  to fade or not
	public int[] fadep; //to track fade progress of linear components

	//values for score, time and current game status
	public int score;
	/// <summary>
	/// Target number of components on screen, recomputed every Update.
	/// </summary>
	public float numlinesdraw;
	public int totlines;
	public bool playing;
	public float comboTimeMax = 10f; //max time that allows for combo
	public float comboTime;
	/// <summary>
	/// Multiplier on scorebase for each cleared component; it rises by one per clear and drops back
	/// to 1 when comboTime runs out.
	/// </summary>
	public int comboMult;
	int scorebase = 100;
	/// <summary>
	/// Becomes true on the first frame with no touches after predone, so the touch that ended the
	/// round cannot also leave it.
	/// </summary>
	bool lifted;

	//generates ranges for dynamically sizing background
	void getCord()
	{
		// Seeds the box from the first line endpoint, or from the first circle centre when there
		// are no lines, so the min/max loops start inside the data; with no components at all the
		// previous values (initially 0) are kept. Circles add their full extent, centre ± r.
		// Example: a line (0,0)-(4,2) and a circle at (6,1) with r = 1 give x 0..7 and y 0..2, so
		// mid is (3.5,1), span is (7,2) and spanf is 4.5.
		if (lines.Length > 0)
		{
			minx = lines[0].x1;
			miny = lines[0].y1;
			maxx = lines[0].x1;
			maxy = lines[0].y1;
		}
		else if (circs.Length > 0)
		{
			minx = circs[0].x;
			miny = circs[0].y;
			maxx = circs[0].x;
			maxy = circs[0].y;
		}
		for (int i = 0; i < lines.Length; i++)
		{
			minx = Mathf.Min(minx, lines[i].x1, lines[i].x2);
			maxx = Mathf.Max(maxx, lines[i].x1, lines[i].x2);
			miny = Mathf.Min(miny, lines[i].y1, lines[i].y2);
			maxy = Mathf.Max(maxy, lines[i].y1, lines[i].y2);
		}
		for (int i = 0; i < circs.Length; i++)
		{
			minx = Mathf.Min(minx, circs[i].x - circs[i].r);
			maxx = Mathf.Max(maxx, circs[i].x + circs[i].r);
			miny = Mathf.Min(miny, circs[i].y - circs[i].r);
			maxy = Mathf.Max(maxy, circs[i].y + circs[i].r);
		}
		mid = new Vector2((maxx + minx) / 2f, (maxy + miny) / 2f);
		premid = new Vector2((maxx + minx) / 2f, (maxy + miny) / 2f);
		span = new Vector2((maxx - minx), (maxy - miny));
		spanf = (span.x + span.y) / 2f;
	}

	//called to update lines and circ states based on current conditions
	public void isDone()
	{
		// Does nothing after setEnd. A component starts fading only if it is drawn, not already
		// fading, and its LineInst reports isdone; the waiting check keeps it to one coroutine per
		// component.
		if (playing)
		{
			for (int i = 0; i < lines.Length; i++)
			{
				if (totdrew[i] && !waiting[i] && lines[i].inst.GetComponent<LineInst>().isdone)
				{
					StartCoroutine(remLineScore(i));
				}
			}
			for (int i = 0; i < circs.Length; i++)
			{
				if (totdrew[i + lines.Length] && !waiting[i + lines.Length] && circs[i].inst.GetComponent<LineInst>().isdone)
				{
					StartCoroutine(remLineScore(i + lines.Length));
				}
			}
		}
	}

	//removes repeated nodes
	void remNode()
	{
		// Pairwise scan. When node j lies within nodeerr of node i on both axes, j's line list is
		// appended to i's, j is destroyed and removed, and j and totnum step back so the element
		// that slid into slot j is still tested. Every line held by the survivor is then relinked
		// to it. Example: two lines sharing an endpoint produce two endpoint nodes plus an
		// intersection node at that spot, and all three collapse into one.
		int totnum = nodes.Count;
		for (int i = 0; i < totnum - 1; i++)
		{
			for (int j = i + 1; j < totnum; j++)
			{
				if (Mathf.Abs(nodes[i].transform.position.x - nodes[j].transform.position.x) < nodeerr
				  && Mathf.Abs(nodes[i].transform.position.y - nodes[j].transform.position.y) < nodeerr)
				{
					nodes[i].GetComponent<NodeInst>().lines.AddRange(nodes[j].GetComponent<NodeInst>().lines);
					Destroy(nodes[j]);
					nodes.RemoveAt(j);
					totnum--;
					j--;
					foreach (GameObject x in nodes[i].GetComponent<NodeInst>().lines)
					{
						// Destroyed GameObjects compare equal to null in Unity, so entries for
						// removed lines are skipped.
						if (x != null)
						{
							x.GetComponent<LineInst>().linkNodeSilent(nodes[i]);
						}
					}
				}
			}
		}
	}

	//refresh contained nodea in components
	void consNodes()
	{
		// Visits lines only; circles are not consolidated here.
		foreach (Line i in lines)
		{
			i.inst.GetComponent<LineInst>().ConsolidateNodes();
		}
	}

	//returns number of lines drawn
	public int numLines()
	{
		// Counts both lines and circles, since totdrew covers both.
		int count = 0;
		foreach (bool i in totdrew)
		{
			if (i)
			{
				count++;
			}
		}
		return count;
	}

	//refreshes all node gameobjects
	public void refreshNodes()
	{
		// Tears everything down before rebuilding. Node objects are destroyed, each instance's
		// node links are cleared, and every surviving sign has isdone reset and its nodes cleared.
		// Null signs are removed in place, with i stepping back so the next entry is not skipped.
		foreach (GameObject i in nodes)
		{
			Destroy(i);
		}
		foreach (Line i in lines)
		{
			if (i.inst != null)
			{
				i.inst.GetComponent<LineInst>().clearNodes();
			}
		}
		foreach (Circ i in circs)
		{
			if (i.inst != null)
			{
				i.inst.GetComponent<LineInst>().clearNodes();
			}
		}
		int totnum = signs.Count;
		for (int i = 0; i < totnum; i++)
		{
			if (signs[i] == null)
			{
				signs.RemoveAt(i);
				i--;
				totnum--;
			}
			else
			{
				signs[i].GetComponent<ArcSignInst>().isdone = false;
				signs[i].GetComponent<ArcSignInst>().clearNodes();
			}
		}
		// Rebuild order: endpoint nodes for drawn lines first, then each drawn line-line,
		// line-circle and circle-circle pair once, and finally remNode to merge coincident nodes.
		// Circles get no endpoint nodes.
		nodes.Clear();
		for (int i = 0; i < lines.Length; i++)
		{
			if (totdrew[i])
			{
				drawLN(i);
			}
		}
		for (int i = 0; i < lines.Length; i++)
		{
			for (int j = i + 1; j < lines.Length; j++)
			{
				if (totdrew[i] && totdrew[j])
				{
					drawLL(i, j);
				}
			}
			for (int j = 0; j < circs.Length; j++)
			{
				if (totdrew[i] && totdrew[j + lines.Length])
				{
					drawCL(j, i);
				}
			}
		}
		for (int i = 0; i < circs.Length; i++)
		{
			for (int j = i + 1; j < circs.Length; j++)
			{
				if (totdrew[i + lines.Length] && totdrew[j + lines.Length])
				{
					// drawCC's formulas are symmetric in the two circles, so passing (j, i) finds
					// the same points, up to order and rounding.
					drawCC(j, i);
				}
			}
		}
		remNode();
	}

	//draws one linear component
	public void draw1()
	{
		// Counts the undrawn components, then picks one of them uniformly.
		int numundraw = 0;
		//finds undrawn components
		foreach (bool i in totdrew)
		{
			if (!i)
			{
				numundraw++;
			}
		}
		//draws random component
		if (numundraw > 0)
		{
			// Random.value can return 1, so the Min keeps x at most numundraw - 1. The loop then
			// walks to the x-th undrawn entry, counting from 0. Example: with totdrew [T,F,T,F,F]
			// and x = 1, it passes index 1 (x drops to 0) and stops at index 3.
			int x = Mathf.Min(Mathf.FloorToInt(Random.value * numundraw), numundraw - 1);
			int k = 0;
			foreach (bool i in totdrew)
			{
				if (x < 1 && !i)
				{
					break;
				}
				if (!i)
				{
					x--;
				}
				k++;
			}
			totdrew[k] = true;
			if (k < lines.Length)
			{
				drawL(k);
				refreshNodes();
				// A component that has no nodes after the rebuild is undone again: its instance is
				// destroyed, its flag cleared and the nodes rebuilt. numLines stays below the
				// target, so Update tries another pick next frame.
				if (lines[k].inst.GetComponent<LineInst>().nodes.Count < 1)
				{
					totdrew[k] = false;
					Destroy(lines[k].inst);
					lines[k].inst = null;
					refreshNodes();
				}
			}
			else
			{
				k -= lines.Length;
				drawC(k);
				refreshNodes();
				if (circs[k].inst.GetComponent<LineInst>().nodes.Count < 1)
				{
					totdrew[k + lines.Length] = false;
					Destroy(circs[k].inst);
					circs[k].inst = null;
					refreshNodes();
				}
			}
		}

	}

	//draws all linear components
	public void drawCur()
	{
		// Instantiates every flagged component, then rebuilds nodes once; Start uses it to rebuild
		// a restored round.
		for (int i = 0; i < lines.Length; i++)
		{
			if (totdrew[i])
			{
				drawL(i);
			}
		}
		for (int i = 0; i < circs.Length; i++)
		{
			if (totdrew[lines.Length + i])
			{
				drawC(i);
			}
		}
		refreshNodes();
	}

	//coroutine to fade out components
	IEnumerator remLineScore(int p)
	{
		// The signs to remove are taken from nodeCheck before the fade starts. waiting[p] is set
		// so isDone does not start a second coroutine for p. fadep[p] is not reset on entry, so
		// the fade continues from whatever step is stored.
		float wattingTime = 1f;
		List<GameObject> signstorem;
		if (p < lines.Length)
		{
			signstorem = lines[p].inst.GetComponent<LineInst>().nodeCheck();
		}
		else
		{
			signstorem = circs[p - lines.Length].inst.GetComponent<LineInst>().nodeCheck();
		}
		waiting[p] = true;
		// Fades over 20 steps of 0.05s each (about one second), and alpha rises by 0.05 per step.
		// If the component stops being done, its fade is cleared, as is waiting, and the loop ends
		// early.
		while (fadep[p] < 20 && waiting[p])
		{
			if (p < lines.Length)
			{
				if (totdrew[p])
				{
					if (lines[p].inst.GetComponent<LineInst>().isdone)
					{
						lines[p].inst.GetComponent<LineInst>().fade = new Color(0f, 0f, 0f, 0.05f * fadep[p]);
					}
					else
					{
						lines[p].inst.GetComponent<LineInst>().fade = new Color(0f, 0f, 0f, 0f);
						waiting[p] = false;
					}
				}
			}
			else if (totdrew[p])
			{
				if (circs[p - lines.Length].inst.GetComponent<LineInst>().isdone)
				{
					circs[p - lines.Length].inst.GetComponent<LineInst>().fade = new Color(0f, 0f, 0f, 0.05f * fadep[p]);
				}
				else
				{
					circs[p - lines.Length].inst.GetComponent<LineInst>().fade = new Color(0f, 0f, 0f, 0f);
					waiting[p] = false;
				}
			}
			fadep[p]++;
			yield return new WaitForSeconds(0.05f * wattingTime);
		}
		// fadep is reset after the loop. The component is removed only if the fade was not aborted
		// and it is still drawn and done; otherwise its fade is cleared.
		fadep[p] = 0;
		if (p < lines.Length && waiting[p])
		{
			if (totdrew[p])
			{
				if (lines[p].inst.GetComponent<LineInst>().isdone)
				{
					foreach (GameObject i in signstorem)
					{
						Destroy(i);
					}
					Destroy(lines[p].inst);
					lines[p].inst = null;
					totdrew[p] = false;
					// Each clear scores scorebase times the current multiplier, then raises the
					// multiplier and refills the combo window. Example: at comboMult 3 this clear
					// gives 300, and a clear within 10 seconds gives 400.
					score += scorebase * comboMult;
					comboMult++;
					comboTime = comboTimeMax;
				}
				else
				{
					lines[p].inst.GetComponent<LineInst>().fade = new Color(0f, 0f, 0f, 0f);
				}
			}
		}
		else if (waiting[p] && totdrew[p])
		{
			if (circs[p - lines.Length].inst.GetComponent<LineInst>().isdone)
			{
				foreach (GameObject i in signstorem)
				{
					Destroy(i);
				}
				Destroy(circs[p - lines.Length].inst);
				circs[p - lines.Length].inst = null;
				totdrew[p] = false;
				score += scorebase * comboMult;
				comboMult++;
				comboTime = comboTimeMax;
			}
			else
			{
				circs[p - lines.Length].inst.GetComponent<LineInst>().fade = new Color(0f, 0f, 0f, 0f);
			}
		}
		// Nodes are rebuilt with the component gone. waiting is cleared last, so isDone can pick
		// this index up again once it is redrawn.
		refreshNodes();
		waiting[p] = false;
	}

	//draws circle into buffer
	public void drawC(int i)
	{
		// Chooses the prefab whose half-width is nearest the radius, then scales it so that its
		// half-width minus circcrop[k] equals r. Example: with half-width 1 and crop 0.13, a
		// radius of 0.87 gives scale 1 and a radius of 1.74 gives scale 2. The instance sits at z
		// = 1.
		k = 0;
		for (int j = 0; j < circSize.Length; j++)
		{
			if (Mathf.Abs(circSize[j].x - circs[i].r) < Mathf.Abs(circSize[k].x - circs[i].r))
			{
				k = j;
			}
		}
		Vector3 midpoint = new Vector3(circs[i].x, circs[i].y, 1);
		Quaternion angle = Quaternion.identity;
		GameObject tempCircObj = Instantiate(circPrefab[k], midpoint, angle);
		tempCircObj.transform.localScale = new Vector3((circs[i].r) / (circSize[k].x - circcrop[k]), (circs[i].r) / (circSize[k].x - circcrop[k]), 1f);
		circs[i].inst = tempCircObj;
	}

	//draws a line into buffer
	public void drawL(int i)
	{
		// The sprite is placed at the segment midpoint and stretched along x by the length over
		// the prefab width. Example: (0,0)-(3,4) has length 5, midpoint (1.5,2) and angle
		// atan(4/3), about 53.13°. For a vertical segment the slope divides by zero and gives
		// ±infinity, and Atan returns ±90°, so the sprite still stands upright.
		float length = Mathf.Sqrt((lines[i].x1 - lines[i].x2) * (lines[i].x1 - lines[i].x2) + (lines[i].y1 - lines[i].y2) * (lines[i].y1 - lines[i].y2));
		Vector3 midpoint = new Vector3((lines[i].x1 + lines[i].x2) / 2f, (lines[i].y1 + lines[i].y2) / 2f, 1);
		// Atan of the slope gives the line angle, turned into degrees. Atan is enough because a
		// segment looks the same when turned by 180°.
		Quaternion angle = Quaternion.Euler(new Vector3(0, 0, Mathf.Rad2Deg * Mathf.Atan((lines[i].y1 - lines[i].y2) / (lines[i].x1 - lines[i].x2))));
		GameObject tempLineObj = Instantiate(linePrefab, midpoint, angle);
		tempLineObj.transform.localScale = new Vector3((length / lineSize.x), 1, 1);
		lines[i].inst = tempLineObj;
	}

	//draws the end nodes of a line
	public void drawLN(int i)
	{
		// Each endpoint gets its own node at z = 0, linked to the line and tracked in nodes;
		// remNode later merges shared endpoints.
		GameObject tempNodeObj = Instantiate(nodePrefab, new Vector3(lines[i].x1, lines[i].y1, 0), Quaternion.identity);
		lines[i].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
		nodes.Add(tempNodeObj);
		tempNodeObj = Instantiate(nodePrefab, new Vector3(lines[i].x2, lines[i].y2, 0), Quaternion.identity);
		lines[i].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
		nodes.Add(tempNodeObj);
	}

	//draws a line-line node (if such exists)
	public void drawLL(int i, int j)
	{
		float ka;
		float kb;
		float xp;
		float yp;
		float maxx;
		float minx;

		// Slopes are computed up front; a vertical segment's slope is infinite but unused, because
		// the vertical branches use x1 directly. Two vertical segments, or two with approximately
		// equal slopes, yield no node.
		ka = (lines[i].y1 - lines[i].y2) / (lines[i].x1 - lines[i].x2);
		kb = (lines[j].y1 - lines[j].y2) / (lines[j].x1 - lines[j].x2);
		if (Mathf.Approximately(lines[i].x1, lines[i].x2))
		{
			if (!Mathf.Approximately(lines[j].x1, lines[j].x2))
			{
				xp = lines[i].x1;
				yp = kb * (xp - lines[j].x1) + lines[j].y1;
			}
			else
			{
				return;
			}
		}
		else if (Mathf.Approximately(lines[j].x1, lines[j].x2))
		{
			xp = lines[j].x1;
			yp = ka * (xp - lines[i].x1) + lines[i].y1;
		}
		else if (!Mathf.Approximately(ka, kb))
		{
			// Solves ka(x - xi1) + yi1 = kb(x - xj1) + yj1 for x. Example: (0,0)-(2,2) with ka = 1
			// and (0,1)-(2,1) with kb = 0 give xp = 1 and yp = 1.
			xp = -(lines[i].y1 - lines[j].y1 - ka * lines[i].x1 + kb * lines[j].x1) / (ka - kb);
			yp = ka * (xp - lines[i].x1) + lines[i].y1;
		}
		else
		{
			return;
		}
		minx = Mathf.Min(lines[i].x1, lines[i].x2);
		float minxc = Mathf.Min(lines[j].x1, lines[j].x2);
		maxx = Mathf.Max(lines[i].x1, lines[i].x2);
		float maxxc = Mathf.Max(lines[j].x1, lines[j].x2);
		// The point must lie within err of both segments' bounds. For the example above, the flat
		// segment needs 0.8 < yp < 1.2, which 1 satisfies, so one node linked to both lines is
		// created.
		if (yp > lines[i].y1 - err && yp > lines[j].y1 - err && yp < lines[i].y2 + err && yp < lines[j].y2 + err && xp > minx - err && xp > minxc - err && xp < maxx + err && xp < maxxc + err)
		{
			GameObject tempNodeObj = Instantiate(nodePrefab, new Vector3(xp, yp, 0), Quaternion.identity);
			lines[j].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			lines[i].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			nodes.Add(tempNodeObj);
		}
	}

	//draws a linear circle node (if such exists)
	public void drawCL(int iC, int iL)
	{
		float ka;
		float xp1;
		float xp2;
		float yp1;
		float yp2;
		float maxx;
		float minx;

		// A vertical line farther than r + err from the centre misses. Otherwise both points come
		// from the circle equation at that x, with a negative root term clamped to 0, so a
		// near-tangent gives the same point twice.
		ka = (lines[iL].y1 - lines[iL].y2) / (lines[iL].x1 - lines[iL].x2);

		if (Mathf.Approximately(lines[iL].x1, lines[iL].x2))
		{
			if (lines[iL].x1 < circs[iC].x - circs[iC].r - err || lines[iL].x1 > circs[iC].x + circs[iC].r + err)
			{
				return;
			}

			xp1 = lines[iL].x1;
			xp2 = lines[iL].x1;
			yp1 = circs[iC].y - Mathf.Sqrt(Mathf.Max(circs[iC].r * circs[iC].r - (lines[iL].x1 - circs[iC].x) * (lines[iL].x1 - circs[iC].x), 0));
			yp2 = circs[iC].y + Mathf.Sqrt(Mathf.Max(circs[iC].r * circs[iC].r - (lines[iL].x1 - circs[iC].x) * (lines[iL].x1 - circs[iC].x), 0));
		}
		else
		{
			// Substituting y = ka·x + c, with c = y1 - ka·x1, into the circle equation gives A·x²
			// + B·x + C = 0. A discriminant below -err is a miss, and a small negative one is
			// clamped to 0 as a tangent. Example: segment (-3,0)-(3,0) and a circle at the origin
			// with r = 2 give A = 1, B = 0, C = -4, so x = ±2 and y = 0.
			float A = ka * ka + 1;
			float B = -2 * circs[iC].x + 2 * ka * (lines[iL].y1 - ka * lines[iL].x1 - circs[iC].y);
			float C = circs[iC].x * circs[iC].x - circs[iC].r * circs[iC].r + (lines[iL].y1 - ka * lines[iL].x1 - circs[iC].y) * (lines[iL].y1 - ka * lines[iL].x1 - circs[iC].y);
			if (B * B - 4 * A * C < -err)
			{
				return;
			}

			xp1 = (-B - Mathf.Sqrt(Mathf.Max(B * B - 4 * A * C, 0))) / (2 * A);
			yp1 = ka * (xp1 - lines[iL].x1) + lines[iL].y1;
			xp2 = (-B + Mathf.Sqrt(Mathf.Max(B * B - 4 * A * C, 0))) / (2 * A);
			yp2 = ka * (xp2 - lines[iL].x1) + lines[iL].y1;
		}
		minx = Mathf.Min(lines[iL].x1, lines[iL].x2);
		maxx = Mathf.Max(lines[iL].x1, lines[iL].x2);
		// Each root is kept only if it lies within err of the segment's bounds. The second root is
		// skipped when it matches the first, so a tangent yields one node.
		if (yp1 > lines[iL].y1 - err && yp1 < lines[iL].y2 + err && xp1 > minx - err && xp1 < maxx + err)
		{
			GameObject tempNodeObj = Instantiate(nodePrefab, new Vector3(xp1, yp1, 0), Quaternion.identity);
			lines[iL].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			circs[iC].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			nodes.Add(tempNodeObj);
		}

		if (!Mathf.Approximately(xp1, xp2) || !Mathf.Approximately(yp1, yp2))
		{
			if (yp2 > lines[iL].y1 - err && yp2 < lines[iL].y2 + err && xp2 > minx - err && xp2 < maxx + err)
			{
				GameObject tempNodeObj = Instantiate(nodePrefab, new Vector3(xp2, yp2, 0), Quaternion.identity);
				lines[iL].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
				circs[iC].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
				nodes.Add(tempNodeObj);
			}
		}
	}
	//draws a circle circle node (if such exists)
	public void drawCC(int i, int j)
	{
		float xp1;
		float yp1;
		float xp2;
		float yp2;
		// Tests use the squared centre distance. A distance greater than r_i + r_j + err, or less
		// than |r_i - r_j| - err (one circle inside the other), yields no node. With equal radii
		// the inner bound becomes err², so nearly concentric equal circles also yield none.
		if (((circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y)) > ((Mathf.Abs(circs[i].r + circs[j].r) + err) * (Mathf.Abs(circs[i].r + circs[j].r) + err)))
		{ }
		else if (((circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y)) < ((Mathf.Abs(circs[i].r - circs[j].r) - err) * (Mathf.Abs(circs[i].r - circs[j].r) - err)))
		{ }
		else if (((circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y)) < ((Mathf.Abs(circs[i].r + circs[j].r) + err) * (Mathf.Abs(circs[i].r + circs[j].r) + err)) &&
		  ((circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y)) > ((Mathf.Abs(circs[i].r + circs[j].r) - err) * (Mathf.Abs(circs[i].r + circs[j].r) - err)))
		{
			// Near external tangency, the single node divides the centre line in the ratio r_i :
			// r_j. Example: i at (0,0) with r = 1 and j at (3,0) with r = 2 give (1,0), which lies
			// on both circles.
			xp1 = (circs[j].r * circs[i].x + circs[i].r * circs[j].x) / (circs[i].r + circs[j].r);
			yp1 = (circs[j].r * circs[i].y + circs[i].r * circs[j].y) / (circs[i].r + circs[j].r);

			GameObject tempNodeObj = Instantiate(nodePrefab, new Vector3(xp1, yp1, 0), Quaternion.identity);
			circs[i].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			circs[j].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			nodes.Add(tempNodeObj);
		}
		else if (Mathf.Approximately(circs[i].y, circs[j].y))
		{
			// When the centres are at equal height, the common chord is vertical at x = (r_i² -
			// r_j² - x_i² + x_j²) / (2(x_j - x_i)), and y follows from circle i. Example: both r =
			// 2 at (0,0) and (2,0) give x = 1 and y = ±√3.
			xp1 = (circs[i].r * circs[i].r - circs[j].r * circs[j].r - circs[i].x * circs[i].x + circs[j].x * circs[j].x) / (circs[j].x - circs[i].x) / 2;
			xp2 = xp1;
			yp1 = circs[i].y - Mathf.Sqrt(Mathf.Max(circs[i].r * circs[i].r - (circs[i].x - xp1) * (circs[i].x - xp1), 0));
			yp2 = circs[i].y + Mathf.Sqrt(Mathf.Max(circs[i].r * circs[i].r - (circs[i].x - xp1) * (circs[i].x - xp1), 0));
			GameObject tempNodeObj = Instantiate(nodePrefab, new Vector3(xp1, yp1, 0), Quaternion.identity);
			circs[i].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			circs[j].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			nodes.Add(tempNodeObj);
			tempNodeObj = Instantiate(nodePrefab, new Vector3(xp2, yp2, 0), Quaternion.identity);
			circs[i].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			circs[j].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			nodes.Add(tempNodeObj);
		}
		else if (Mathf.Approximately(circs[i].x, circs[j].x))
		{
			// Same construction with the axes swapped, for centres on one vertical line.
			yp1 = (circs[i].r * circs[i].r - circs[j].r * circs[j].r - circs[i].y * circs[i].y + circs[j].y * circs[j].y) / (circs[j].y - circs[i].y) / 2;
			yp2 = yp1;
			xp1 = circs[i].x - Mathf.Sqrt(Mathf.Max(circs[i].r * circs[i].r - (circs[i].y - yp1) * (circs[i].y - yp1), 0));
			xp2 = circs[i].x + Mathf.Sqrt(Mathf.Max(circs[i].r * circs[i].r - (circs[i].y - yp1) * (circs[i].y - yp1), 0));
			GameObject tempNodeObj = Instantiate(nodePrefab, new Vector3(xp1, yp1, 0), Quaternion.identity);
			circs[i].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			circs[j].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			nodes.Add(tempNodeObj);
			tempNodeObj = Instantiate(nodePrefab, new Vector3(xp2, yp2, 0), Quaternion.identity);
			circs[i].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			circs[j].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			nodes.Add(tempNodeObj);
		}
		else
		{
			float d = Mathf.Sqrt((circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y));
			// a is the distance from centre i to the chord midpoint along the centre line, and h
			// is half the chord length. The two points are offset ±h along the perpendicular; near
			// internal tangency, within err, h is 0 and both points meet at the touching point.
			float a = (circs[i].r * circs[i].r - circs[j].r * circs[j].r + d * d) / (2 * d);
			float xm = circs[i].x + a * (circs[j].x - circs[i].x) / d;
			float ym = circs[i].y + a * (circs[j].y - circs[i].y) / d;
			float h = Mathf.Sqrt(Mathf.Max(circs[i].r * circs[i].r - a * a, 0));
			xp1 = xm + h * (circs[j].y - circs[i].y) / d;
			yp1 = ym - h * (circs[j].x - circs[i].x) / d;
			xp2 = xm - h * (circs[j].y - circs[i].y) / d;
			yp2 = ym + h * (circs[j].x - circs[i].x) / d;
			GameObject tempNodeObj = Instantiate(nodePrefab, new Vector3(xp1, yp1, 0), Quaternion.identity);
			circs[i].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			circs[j].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			nodes.Add(tempNodeObj);
			tempNodeObj = Instantiate(nodePrefab, new Vector3(xp2, yp2, 0), Quaternion.identity);
			circs[i].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			circs[j].inst.GetComponent<LineInst>().linkNode(tempNodeObj);
			nodes.Add(tempNodeObj);
		}
	}

	// Use this for initialization
	void Start()
	{
		// Resets the flags, then measures the prefabs. Circle entries store half the sprite bounds
		// and the line entry stores the full bounds, so drawC scales against a radius and drawL
		// against a full length.
		playing = true;
		lifted = false;
		predone = false;
		done = false;

		//calculates circle prefab sizes based on scaling images
		circSize = new Vector2[circPrefab.Length];
		for (int i = 0; i < circPrefab.Length; i++)
		{
			circSize[i] = circPrefab[i].GetComponent<SpriteRenderer>().bounds.size / 2;
		}
		lineSize = linePrefab.GetComponent<SpriteRenderer>().bounds.size;
		saved = false;
		// The level index is StoreCont.packSelected minus 101, so packSelected must map into
		// ArcadeData.packar[0].levels.
		lvl = ArcadeData.packar[0].levels[StoreCont.packSelected - 101];
		lines = lvl.linear; //get lines data
		circs = lvl.circar; //get circles data
		totlines = lines.Length + circs.Length; //get total number of linear components
		getCord(); //calculates ranges for background sizing
		// The camera gets the box centre and size before setStart; each background gets the centre
		// and the larger side.
		cam.GetComponent<CamMove>().setMid(mid); //sets camera position to start from
		cam.GetComponent<CamMove>().setPreMid(premid); //sets background size
		cam.GetComponent<CamMove>().setSpan(span);
		cam.GetComponent<CamMove>().setPreSpan(span);
		cam.GetComponent<CamMove>().setStart();
		for (int i = 0; i < background.Length; i++)
		{
			background[i].GetComponent<BackroundParalax>().setVar(mid, Mathf.Max(span.x, span.y));
		}
		//draw logic
		totlincirc = lines.Length + circs.Length;
		// All three arrays have one slot per line and per circle.
		totdrew = new bool[totlincirc];
		waiting = new bool[totlincirc];
		fadep = new int[totlincirc];
		for (int i = 0; i < totdrew.Length; i++)
		{
			totdrew[i] = false;
			waiting[i] = false;
		}

		//color of components
		col[0] = new Color32(255, 67, 197, 255);
		// Sign types 1 to 7 pick these colours through col[t - 1] in delayDrawS.
		col[1] = new Color32(124, 233, 254, 255);
		col[2] = new Color32(254, 255, 153, 255);
		col[3] = new Color32(204, 255, 153, 255);
		col[4] = new Color32(252, 170, 234, 255);
		col[5] = new Color32(255, 204, 151, 255);
		col[6] = new Color32(186, 128, 253, 255);

		//accounts for save state
		if (SaveLoad.savedSignsArc.checkState(StoreCont.packSelected))
		{
			//loads all data from save state
			score = SaveLoad.savedSignsArc.score;
			// A saved round swaps in the stored score, combo and flag arrays, then drawCur
			// rebuilds the drawn components before signs and fades resume.
			comboTime = SaveLoad.savedSignsArc.multitime;
			comboMult = SaveLoad.savedSignsArc.multi;
			totdrew = SaveLoad.savedSignsArc.drew;
			waiting = SaveLoad.savedSignsArc.waiting;
			fadep = SaveLoad.savedSignsArc.fadetime;
			//reconstructs level
			drawCur();
			// add spawned signs
			int[] type = SaveLoad.savedSignsArc.signstype;
			float[] x = SaveLoad.savedSignsArc.signsx;
			float[] y = SaveLoad.savedSignsArc.signsy;
			// Each saved sign is respawned by delayDrawS after 0.1 seconds rather than
			// immediately.
			int totsign = type.Length;
			for (int i = 0; i < totsign; i++)
			{
				StartCoroutine(delayDrawS(type[i], x[i], y[i]));
			}
			//resume fading of waiting components
			for (int i = 0; i < lines.Length; i++)
			{
				// Fades that were in progress restart. waiting is already true for them, so isDone
				// will not start a duplicate.
				if (waiting[i])
				{
					StartCoroutine(remLineScore(i));
				}
			}
			for (int i = 0; i < circs.Length; i++)
			{
				if (waiting[lines.Length + i])
				{
					StartCoroutine(remLineScore(lines.Length + i));
				}
			}
		}
		else
		{
			//initalize score and other trackers
			score = 0;
			// comboMult starts at 1, so the first clear scores exactly scorebase.
			comboTime = 0f;
			comboMult = 1;
			//clears draw state
			for (int i = 0; i < totdrew.Length; i++)
			{
				totdrew[i] = false;
				waiting[i] = false;
			}
		}
		// Baseline for the aspect check in Update.
		aspold = cam.GetComponent<Camera>().aspect;
	}

	// Update is called once per frame
	void Update()
	{
		//watching aspect aspect ratio
		asp = cam.GetComponent<Camera>().aspect;
		// Aspects are compared after rounding to hundredths, so 1.7771 and 1.7779 both give 178
		// and cause no refit. A real change recomputes the box and reframes the camera.
		if (!Mathf.Approximately(Mathf.Round(asp * 100), Mathf.Round(aspold * 100)))
		{
			getCord();
			cam.GetComponent<CamMove>().setSpanSilent(span);
			cam.GetComponent<CamMove>().changeCam();
			aspold = asp;
		}

		// Leaving needs a fresh touch after the round ends, because lifted only becomes true on a
		// touch-free frame after predone.
		if (Input.touchCount > 0 && lifted && (predone || done))
		{
			//return to select stage
			num.GetComponent<NumberGenArcHigh>().saveScore();
			fade.GetComponent<Fadeout>().startFade("ArcadeSelect");
		}
		if (Input.touchCount == 0)
		{
			// Components are checked for completion only while no finger is down.
			isDone();
			if (!lifted && predone)
			{
				lifted = true;
			}
		}
		// score / 200 is integer division: a score of 700 gives a target of 3 + 3 = 6, capped at
		// 90% of all components, e.g. 9 of 10. Update adds at most one component per frame.
		numlinesdraw = Mathf.Min(3 + score / 200, 0.9f * totlines); //difficulty keeps increasing with score
		if (numLines() < numlinesdraw)
		{
			draw1();
		}
		if (comboTime > 0)
		{
			// The window counts down and is clamped at 0; on the frame after it reaches 0, the
			// multiplier drops back to 1.
			comboTime = Mathf.Clamp(comboTime - Time.deltaTime, 0, 10);
		}
		else
		{
			comboMult = 1;
		}
	}

	//ends game and shows end particle effects then fade and redirect to select state
	public void setEnd()
	{
		// Clearing playing stops isDone and saveSigns. Three flash effects at the level centre, z
		// = 5, are scaled from spanf by 1/4, 1/5 and 1/4.1.
		playing = false;
		cam.GetComponent<CamMove>().setFreeze();
		StartCoroutine(fadeDelay());
		GameObject tempCircObj = Instantiate(flashPrefab, new Vector3(premid.x, premid.y, 5), Quaternion.identity);
		tempCircObj.transform.localScale = new Vector3(spanf / 4, spanf / 4, 1f);
		tempCircObj = Instantiate(flashPrefab, new Vector3(premid.x, premid.y, 5), Quaternion.identity);
		tempCircObj.transform.localScale = new Vector3(spanf / 5f, spanf / 5f, 1f);
		tempCircObj = Instantiate(flashPrefab, new Vector3(premid.x, premid.y, 5), Quaternion.identity);
		tempCircObj.transform.localScale = new Vector3(spanf / 4.1f, spanf / 4.1f, 1f);
	}
	IEnumerator fadeDelay()
	{
		// predone is set at once and done one second later; either one lets Update leave the round
		// on a new touch.
		predone = true;
		yield return new WaitForSeconds(1f);
		done = true;
	}

	//save all signs
	public void saveSigns()
	{
		// Runs once per round, and only while playing. Each sign is stored as its first sigs entry
		// plus its position, alongside the score, combo, the spawner's three tempsign values and
		// count, and the flag arrays. fadetime is newly allocated, so every fade step is stored as
		// 0.
		if (!saved && playing)
		{
			saved = true;
			int totsign = signs.Count;
			int[] ssigntype = new int[totsign];
			float[] ssignx = new float[totsign];
			float[] ssigny = new float[totsign];
			int[] tempsign = new int[3];
			tempsign[0] = spawner.GetComponent<ArcadeSigilSpawner>().tempsign[0];
			tempsign[1] = spawner.GetComponent<ArcadeSigilSpawner>().tempsign[1];
			tempsign[2] = spawner.GetComponent<ArcadeSigilSpawner>().tempsign[2];
			int[] fadetime = new int[totlincirc];
			int count = spawner.GetComponent<ArcadeSigilSpawner>().count;
			for (int i = 0; i < totsign; i++)
			{
				ssigntype[i] = signs[i].GetComponent<ArcSignInst>().sigs[0];
				ssignx[i] = signs[i].transform.position.x;
				ssigny[i] = signs[i].transform.position.y;
			}
			SaveLoad.savedSignsArc.setState(StoreCont.packSelected, ssigntype, ssignx, ssigny, score, comboMult, comboTime, tempsign, totdrew, waiting, fadetime, count);
			SaveLoad.SaveArc();
		}
	}

	//delays redrawing of signs
	IEnumerator delayDrawS(int t, float x, float y)
	{
		// After 0.1 seconds, a non-negative type t rebuilds a sign at (x, y, -2) coloured col[t -
		// 1]. The sign is handed the spawner, marked as snapped at that position and added to
		// signs; negative types are skipped.
		yield return new WaitForSeconds(0.1f);
		if (t >= 0)
		{
			Sign tempsignObj = new Sign(0, 0, col[t - 1], t);
			Vector3 midpoint = new Vector3(x, y, -2);
			Quaternion angle = Quaternion.identity;
			tempsignObj.SetObj(Instantiate(signPrefab,
			  midpoint, angle));
			tempsignObj.inst.GetComponent<ArcSignInst>().spawner = spawner;
			tempsignObj.inst.GetComponent<ArcSignInst>().changeSign(tempsignObj.color, tempsignObj.sig);
			tempsignObj.inst.GetComponent<ArcSignInst>().wassnap = true;
			tempsignObj.inst.GetComponent<ArcSignInst>().oldpos = new Vector3(x, y, -2);
			signs.Add(tempsignObj.inst);
		}
	}
}
