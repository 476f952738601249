/*
 * Builds the selected level's figure from its lines, circles and signs. Start loads the level,
 * measures its bounds with getCord, hands centre and span to the camera and backgrounds, then draw
 * instantiates the line and circle sprites, an endpoint node at each line end, and intersection
 * nodes for every line–line, circle–line and circle–circle pair. Signs are placed 0.1 seconds
 * later by a coroutine, either at saved positions or in rows below the figure. On the first
 * Update, remNode merges nodes that nearly coincide. After that, Update re-lays out on aspect
 * changes, and once every piece reports done for two frames in a row without touches, it records
 * completion, saves, freezes and flashes, and a later touch fades to the selection scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0219

public class Drawer : MonoBehaviour {
    /// <summary>
    /// Circle sprites of different sizes, indexed in step with circSize and circcrop; drawC picks
    /// the one whose half-width is nearest the circle's radius.
    /// </summary>
    [SerializeField] private GameObject[] circPrefab;
    [SerializeField] private GameObject linePrefab;
    [SerializeField] private GameObject nodePrefab;
    [SerializeField] private GameObject signPrefab;
    [SerializeField] private GameObject flashPrefab;
    [SerializeField] private GameObject cam;
    [SerializeField] private GameObject[] background;
    [SerializeField] private GameObject fade;

    /// <summary>
    /// Every node made by drawLN, drawLL, drawCL and drawCC; remNode destroys merged duplicates and
    /// removes them from this list.
    /// </summary>
    private List<GameObject> nodes = new List<GameObject>();
    /// <summary>
    /// Figure bounds set by getCord; miny also anchors the sign rows in drawS.
    /// </summary>
    private float minx, miny, maxx, maxy;
    private int signNum;
    private int rowsNum, rowsLen;
    /// <summary>
    /// signspace is half the gap between neighbouring signs and half the row height; signgap is the
    /// drop from the figure's bottom to the first row.
    /// </summary>
    private float signspace=0.7f, signgap=2f;
    /// <summary>
    /// mid and span cover the figure plus its sign rows; premid and prespan cover the figure alone
    /// and are also used to place the completion flashes.
    /// </summary>
    private Vector2 mid, premid, span, prespan;
    private float spanf;
    /// <summary>
    /// True when saved sign positions exist for this pack and level, so drawS places signs from
    /// signpointsx and signpointsy instead of the row layout.
    /// </summary>
    private bool loadsave;
    /// <summary>
    /// Set once, by completion in Update or by saveSigns; either one blocks both paths from running
    /// again.
    /// </summary>
    private bool saved;
    /// <summary>
    /// predone and done are set by fadeDelay; either one lets a touch start the fade out.
    /// </summary>
    private bool predone;
    private bool done;
    /// <summary>
    /// Defers remNode to the first Update after Start.
    /// </summary>
    private bool firstframe;
    /// <summary>
    /// Stays false until delayDrawS has instantiated every sign; Update checks it before isDone,
    /// which reads each sign's instance.
    /// </summary>
    private bool drewS;
    private float asp, aspold;
    private bool doneNext;

    private Level lvl;
    private Line[] lines;
    private Circ[] circs;
    private Sign[] signs;
    /// <summary>
    /// Saved sign coordinates, indexed like signs.
    /// </summary>
    private float[] signpointsx;
    private float[] signpointsy;

    /// <summary>
    /// Tolerance for intersection tests: a point may fall up to 0.25 outside a segment's extent,
    /// and circles within 0.25 of touching count as tangent.
    /// </summary>
    private float err = 0.25f;
    /// <summary>
    /// Full sprite size of the line prefab, while circSize holds half sizes of the circle prefabs.
    /// </summary>
    private Vector2 lineSize;
    private Vector2[] circSize;
    /// <summary>
    /// Per circle prefab, subtracted from the sprite's half-width before the radius is divided by
    /// it.
    /// </summary>
    private float[] circcrop = { 0.13f, 0.28f, 0.56f};
    private int k;
    /// <summary>
    /// Two nodes are merged when both their x and their y differ by less than 0.2.
    /// </summary>
    private float nodeerr = 0.2f;

    /// <summary>
    /// Computes the bounding box of every line end and circle edge, then grows it downward to leave
    /// room for the sign rows. If there are no lines and no circles, the min and max fields keep
    /// their earlier values. rowsLen is how many signs fit across the figure width, at one sign per
    /// 2 * signspace. For example, a width of 7 gives 7 / 0.7 / 2 = 5. A figure narrower than 1.4
    /// still gets one sign per row.
    /// </summary>
    private void getCord() {
        signNum = signs.Length;
        if (lines.Length > 0) {
            minx = lines[0].x1;
            miny = lines[0].y1;
            maxx = lines[0].x1;
            maxy = lines[0].y1;
        } else if (circs.Length > 0) {
            minx = circs[0].x;
            miny = circs[0].y;
            maxx = circs[0].x;
            maxy = circs[0].y;
        }
        for(int i = 0; i < lines.Length; i++) {
            minx = Mathf.Min(Mathf.Min(minx, lines[i].x1), lines[i].x2);
            maxx = Mathf.Max(Mathf.Max(maxx, lines[i].x1), lines[i].x2);
            miny = Mathf.Min(Mathf.Min(miny, lines[i].y1), lines[i].y2);
            maxy = Mathf.Max(Mathf.Max(maxy, lines[i].y1), lines[i].y2);
        }
        for(int i = 0; i < circs.Length; i++) {
            minx = Mathf.Min(minx, circs[i].x - circs[i].r);
            maxx = Mathf.Max(maxx, circs[i].x + circs[i].r);
            miny = Mathf.Min(miny, circs[i].y - circs[i].r);
            maxy = Mathf.Max(maxy, circs[i].y + circs[i].r);
        }
        
        rowsLen = Mathf.Max(Mathf.FloorToInt((maxx - minx) / signspace / 2f), 1);
        rowsNum = Mathf.CeilToInt(signNum / rowsLen);
        // extra is the height the sign rows add. For example, with 2 rows it is 2 + 0.7 * 2.5 * 2
        // = 5.5.
        float extra = signgap + signspace * (rowsNum + 0.5f) * 2f;
        // Lowering the bottom by extra moves the centre down by half of extra.
        mid = new Vector2(
            (maxx + minx) / 2f,
            (maxy + (miny - extra)) / 2f
            );
        premid = new Vector2(
            (maxx + minx) / 2f,
            (maxy + miny) / 2f
            );
        span = new Vector2(
            maxx - minx,
            (maxy - miny) + extra
            );
        prespan = new Vector2(
            maxx - minx,
            (maxy - miny)
            );
        // Mean of width and height, used to scale the completion flashes.
        spanf = (span.x + span.y) / 2f;
    }

    /// <summary>
    /// Checks every piece rather than stopping at the first one that is not done. Circles carry a
    /// LineInst just as lines do. It needs the sign instances to exist, so callers test drewS
    /// first.
    /// </summary>
    public bool isDone() {
        bool alldone = true;
        foreach(Line l in lines) {
            alldone = l.inst.GetComponent<LineInst>().isdone && alldone;
        }
        foreach(Circ c in circs) {
            alldone = c.inst.GetComponent<LineInst>().isdone && alldone;
        }
        foreach (Sign s in signs) {
            alldone = s.inst.GetComponent<SignInst>().isdone && alldone;
        }
        return alldone;
    }

    /// <summary>
    /// Compares each pair of nodes once, keeps the earlier node, and hands it the other node's
    /// lines.
    /// </summary>
    private void remNode() {
        int j = nodes.Count;
        for(int i = 0; i < j - 1; i++) {
            for(int k = i + 1; k < j; k++) {
                if(Mathf.Abs(nodes[i].transform.position.x - nodes[k].transform.position.x) < nodeerr) {
                    if (Mathf.Abs(nodes[i].transform.position.y - nodes[k].transform.position.y) < nodeerr) {
                        // Merge the duplicate node into the first one and destroy it
                        nodes[i].GetComponent<NodeInst>().lines.AddRange(nodes[k].GetComponent<NodeInst>().lines);
                        Destroy(nodes[k]);
                        nodes.RemoveAt(k);
                        // Shrinking j and stepping k back makes the node that shifted into slot k
                        // get compared too.
                        j--;
                        k--;
                        // Relinks every line now held by the surviving node so that each points at
                        // it.
                        foreach (GameObject go in nodes[i].GetComponent<NodeInst>().lines) {
                            go.GetComponent<LineInst>().linkNodeSilent(nodes[i]);
                        }
                    }
                }
            }
        }
    }

    private void consNodes() {
        foreach(Line l in lines) {
            l.inst.GetComponent<LineInst>().ConsolidateNodes();
        }
    }

    /// <summary>
    /// Order matters: drawLN needs the line instance that drawL just made, and the pair loops need
    /// every line and circle instance. Each unordered pair is tested once.
    /// </summary>
    public void draw() {
        for (int i = 0; i < lines.Length; i++) {
            drawL(i);
            drawLN(i);
        }
        for (int i = 0; i < circs.Length; i++) {
            drawC(i);
        }

        for (int i = 0; i < lines.Length; i++) {
            for(int j = i + 1; j < lines.Length; j++) {
                drawLL(i, j);
            }
            for(int j = 0; j < circs.Length; j++) {
                drawCL(j, i);
            }
        }
        for (int i = 0; i < circs.Length; i++) {
            for(int j = i + 1; j < circs.Length; j++) {
                drawCC(i, j);
            }
        }
        // Signs are drawn later by a coroutine, so drewS is still false when this returns.
        StartCoroutine(delayDrawS());
    }

    public void drawC(int i) {
        // Starts from prefab 0 and moves to any prefab whose half-width is strictly closer to the
        // radius, so on a tie the earlier prefab wins.
        k = 0;
        for(int j = 0; j < circSize.Length; j++) {
            if(Mathf.Abs(circSize[j].x - circs[i].r) < Mathf.Abs(circSize[k].x - circs[i].r)) {
                k = j;
            }
        }
        Vector3 vec = new Vector3(circs[i].x, circs[i].y, 1f);
        Quaternion quat = Quaternion.identity;
        GameObject go = Instantiate(circPrefab[k], vec, quat);
        // Scale is radius / (half-width - crop). For example, a half-width of 1.13 with crop 0.13
        // and a radius of 2 gives a scale of 2.
        go.transform.localScale = new Vector3(circs[i].r / (circSize[k].x - circcrop[k]), circs[i].r / (circSize[k].x - circcrop[k]), 1f);
        circs[i].inst = go;
    }

    public void drawL(int i) {
        // Segment length; x scale is this divided by the sprite width, so the sprite spans the
        // segment.
        float len = Mathf.Sqrt((lines[i].x1 - lines[i].x2) * (lines[i].x1 - lines[i].x2) + (lines[i].y1 - lines[i].y2) * (lines[i].y1 - lines[i].y2));
        Vector3 vec = new Vector3((lines[i].x1 + lines[i].x2) / 2f, (lines[i].y1 + lines[i].y2) / 2f, 1f);
        // The sprite is centred at the midpoint and rotated by the arctangent of the slope, which
        // lies within ±90 degrees. A vertical segment divides by zero, and the infinite slope
        // gives ±90 degrees.
        Quaternion quat = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Rad2Deg * Mathf.Atan((lines[i].y1 - lines[i].y2) / (lines[i].x1 - lines[i].x2))));
        GameObject go = Instantiate(linePrefab, vec, quat);
        go.transform.localScale = new Vector3(len / lineSize.x, 1f, 1f);
        lines[i].inst = go;
    }

    /// <summary>
    /// Signs are laid out in rows of rowsLen below the figure, alternating right and left of mid.x.
    /// With an even rowsLen, k = 0, 1, 2, 3 gives offsets +0.7, -0.7, +2.1, -2.1. With an odd
    /// rowsLen it gives 0, -1.4, +1.4, -2.8, so the first sign is centred. A last, partial row is
    /// laid out by its own count, signNum % rowsLen. Row j sits 2 * signspace * j below miny -
    /// signgap.
    /// </summary>
    public void drawS(int i) {
        signs[i] = signs[i].copy();
        Vector3 pos;
        // Row index of sign i; rows hold rowsLen signs each.
        int j = Mathf.FloorToInt((float)i / rowsLen);
        // Saved positions replace the computed layout.
        if (loadsave) {
            pos = new Vector3(signpointsx[i], signpointsy[i], 0f);
        } else {
            
            int k = i % rowsLen;
            // Full rows lay out by rowsLen's parity; the final branch lays out by the remainder's
            // parity. For example, with rowsLen 4 and 6 signs, signs 4 and 5 are in the partial
            // row, the remainder 2 is even, and they get offsets +0.7 and -0.7.
            if(j < rowsNum) {
                if (rowsLen % 2 == 0) {
                    if (k % 2 == 0) {
                        pos = new Vector3(mid.x + signspace * (k + 1), miny - signgap - signspace * j * 2f, 0f);
                    } else {
                        pos = new Vector3(mid.x - signspace * k, miny - signgap - signspace * j * 2f, 0f);
                    }
                } else {
                    if (k % 2 == 0) {
                        pos = new Vector3(mid.x + signspace * k, miny - signgap - signspace * j * 2f, 0f);
                    } else {
                        pos = new Vector3(mid.x - signspace * (k + 1), miny - signgap - signspace * j * 2f, 0f);
                    }
                }
            } else {
                if(signNum % rowsLen % 2 == 0) {
                    if (k % 2 == 0) {
                        pos = new Vector3(mid.x + signspace * (k + 1), miny - signgap - signspace * j * 2f, 0f);
                    } else {
                        pos = new Vector3(mid.x - signspace * k, miny - signgap - signspace * j * 2f, 0f);
                    }
                } else {
                    if (k % 2 == 0) {
                        pos = new Vector3(mid.x + signspace * k, miny - signgap - signspace * j * 2f, 0f);
                    } else {
                        pos = new Vector3(mid.x - signspace * (k + 1), miny - signgap - signspace * j * 2f, 0f);
                    }
                }
                
            }
        }
        Quaternion rot = Quaternion.identity;
        // The new instance is attached to the sign, then shown with the sign's colour and symbol.
        signs[i].SetObj(Instantiate(signPrefab, pos, rot));
        signs[i].inst.GetComponent<SignInst>().changeSign(signs[i].color, signs[i].sig);
    }

    // For line instances
    public void drawLN(int i) {
        // One node at each end of the segment, linked to the line. Ends shared by several lines
        // make duplicate nodes, which remNode merges.
        GameObject t = Instantiate(nodePrefab, new Vector3(lines[i].x1, lines[i].y1, 0f), Quaternion.identity);
        lines[i].inst.GetComponent<LineInst>().linkNode(t);
        nodes.Add(t);
        t = Instantiate(nodePrefab, new Vector3(lines[i].x2, lines[i].y2, 0f), Quaternion.identity);
        lines[i].inst.GetComponent<LineInst>().linkNode(t);
        nodes.Add(t);
    }

    public void drawLL(int i, int j) {
        // Slopes of both lines; a vertical line gives an infinite slope, and the branches below
        // then use its x instead.
        float a = (lines[i].y1 - lines[i].y2) / (lines[i].x1 - lines[i].x2);
        float b = (lines[j].y1 - lines[j].y2) / (lines[j].x1 - lines[j].x2);

        float x = 0;
        float y = 0;

        // One vertical line: x is that line's x and y comes from the other line. Two vertical
        // lines give no node.
        if (Mathf.Approximately(lines[i].x1, lines[i].x2)) {
            if (!Mathf.Approximately(lines[j].x1, lines[j].x2)) {
                x = lines[i].x1;
                y = b * (x - lines[j].x1) + lines[j].y1;
            } else {
                return;
            }
        } else if(Mathf.Approximately(lines[j].x1, lines[j].x2)) {
            x = lines[j].x1;
            y = a * (x - lines[i].x1) + lines[i].y1;
        } else if (!Mathf.Approximately(a, b)) {
            x = -((lines[i].y1 - lines[j].y1 - a * lines[i].x1 + b * lines[j].x1) / (a - b));
            y = a * (x - lines[i].x1) + lines[i].y1;
        } else {
            return;
        }
        float minx_i = Mathf.Min(lines[i].x1, lines[i].x2);
        float minx_j = Mathf.Min(lines[j].x1, lines[j].x2);
        float maxx_i = Mathf.Max(lines[i].x1, lines[i].x2);
        float maxx_j = Mathf.Max(lines[j].x1, lines[j].x2);

        // The point must lie within both segments' x ranges and between each segment's y1 and y2,
        // each widened by err. In the example, (1,1) passes, and a node is linked to both lines.
        if (y > lines[i].y1 - err && y > lines[j].y1 - err
            && y < lines[i].y2 + err && y < lines[j].y2 + err
            && x > minx_i - err && x > minx_j - err
            && x < maxx_i + err && x < maxx_j + err) {
            // We have an intersection
            GameObject t = Instantiate(nodePrefab, new Vector3(x, y, 0f), Quaternion.identity);
            lines[j].inst.GetComponent<LineInst>().linkNode(t);
            lines[i].inst.GetComponent<LineInst>().linkNode(t);
            nodes.Add(t);
        }
    }

    public void drawCL(int iC, int iL) {
        float a = (lines[iL].y1 - lines[iL].y2) / (lines[iL].x1 - lines[iL].x2);
        float x1, y1, x2, y2;
        // Vertical line: if it lies more than err outside the circle's x range there is no node.
        // Otherwise the two y values come from the circle equation, and clamping at zero turns a
        // near miss into a tangent point.
        if (Mathf.Approximately(lines[iL].x1, lines[iL].x2)) {
            if (lines[iL].x1 < circs[iC].x - circs[iC].r - err || lines[iL].x1 > circs[iC].x + circs[iC].r + err) {
                return;
            }
            x1 = lines[iL].x1;
            x2 = lines[iL].x1;
            y1 = circs[iC].y - Mathf.Sqrt(Mathf.Max(circs[iC].r * circs[iC].r - (lines[iL].x1 - circs[iC].x) * (lines[iL].x1 - circs[iC].x), 0f));
            y2 = circs[iC].y + Mathf.Sqrt(Mathf.Max(circs[iC].r * circs[iC].r - (lines[iL].x1 - circs[iC].x) * (lines[iL].x1 - circs[iC].x), 0f));
        } else {
            // Substitutes y = a x + c, with c = y1 - a x1, into the circle equation, which gives A
            // x² + B x + C = 0.
            float A = a * a + 1;
            float B = -2 * circs[iC].x + 2 * a * (lines[iL].y1 - a * lines[iL].x1 - circs[iC].y);
            float C = circs[iC].x * circs[iC].x - circs[iC].r * circs[iC].r + (lines[iL].y1 - a * lines[iL].x1 - circs[iC].y) * (lines[iL].y1 - a * lines[iL].x1 - circs[iC].y);
            // A discriminant below -err means a miss. One between -err and 0 is clamped to 0,
            // which gives a single tangent point.
            if (B * B - 4 * A * C < -err) {
                return;
            }
            // For example, a line from (-3,0) to (3,0) and a circle of radius 2 at the origin give
            // A = 1, B = 0 and C = -4, so the roots are x = -2 and x = 2 with y = 0.
            x1 = (-B - Mathf.Sqrt(Mathf.Max(B * B - 4 * A * C, 0f))) / (2 * A);
            y1 = a * (x1 - lines[iL].x1) + lines[iL].y1;
            x2 = (-B + Mathf.Sqrt(Mathf.Max(B * B - 4 * A * C, 0f))) / (2 * A);
            y2 = a * (x2 - lines[iL].x1) + lines[iL].y1;
        }
        float minx_L = Mathf.Min(lines[iL].x1, lines[iL].x2);
        float maxx_L = Mathf.Max(lines[iL].x1, lines[iL].x2);
        // Each root is kept only if it falls within the segment's extent, widened by err, and then
        // gets a node linked to both the line and the circle.
        if (y1 > lines[iL].y1 - err && y1 < lines[iL].y2 + err && x1 > minx_L - err && x1 < maxx_L + err) {
            GameObject t = Instantiate(nodePrefab, new Vector3(x1, y1, 0f), Quaternion.identity);
            lines[iL].inst.GetComponent<LineInst>().linkNode(t);
            circs[iC].inst.GetComponent<LineInst>().linkNode(t);
            nodes.Add(t);
        }
        // Skips the second root when it equals the first, as at a tangent point, so only one node
        // is made.
        if (!Mathf.Approximately(x1, x2) || !Mathf.Approximately(y1, y2)) {
            if (y2 > lines[iL].y1 - err && y2 < lines[iL].y2 + err && x2 > minx_L - err && x2 < maxx_L + err) {
                GameObject t = Instantiate(nodePrefab, new Vector3(x2, y2, 0f), Quaternion.identity);
                lines[iL].inst.GetComponent<LineInst>().linkNode(t);
                circs[iC].inst.GetComponent<LineInst>().linkNode(t);
                nodes.Add(t);
            }
        }
    }

    public void drawCC(int i, int j) {
        // Centres farther apart than the sum of the radii plus err cannot meet.
        if ((circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y) > (Mathf.Abs(circs[i].r + circs[j].r) + err) * (Mathf.Abs(circs[i].r + circs[j].r) + err)) {
            return; // Do nothing
        } else if ((circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y) < (Mathf.Abs(circs[i].r - circs[j].r) - err) * (Mathf.Abs(circs[i].r - circs[j].r) - err)) {
            return; // Do nothing
        } else {
            float x1, x2, y1, y2;
            if ((circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y) < (Mathf.Abs(circs[i].r + circs[j].r) + err) * (Mathf.Abs(circs[i].r + circs[j].r) + err)
                && (circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y) > (Mathf.Abs(circs[i].r + circs[j].r) - err) * (Mathf.Abs(circs[i].r + circs[j].r) - err)) {
                // Single touching point
                x1 = (circs[j].r * circs[i].x + circs[i].r * circs[j].x) / (circs[i].r + circs[j].r);
                // External tangency: the point divides the line between the centres in the ratio
                // ri : rj. For example, (0,0) with r 1 and (3,0) with r 2 give x = 3/3 = 1.
                y1 = (circs[j].r * circs[i].y + circs[i].r * circs[j].y) / (circs[i].r + circs[j].r);
                GameObject t = Instantiate(nodePrefab, new Vector3(x1, y1, 0f), Quaternion.identity);
                circs[i].inst.GetComponent<LineInst>().linkNode(t);
                circs[j].inst.GetComponent<LineInst>().linkNode(t);
                nodes.Add(t);
            } else if ((circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y) < (Mathf.Abs(circs[i].r - circs[j].r) + err) * (Mathf.Abs(circs[i].r - circs[j].r) + err)
                && (circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y) > (Mathf.Abs(circs[i].r - circs[j].r) - err) * (Mathf.Abs(circs[i].r - circs[j].r) - err)) {
                // Single touching point
                x1 = circs[i].x - ((circs[i].x - circs[j].x) / (circs[i].r - circs[j].r)) * circs[i].r;
                // Internal tangency: the point lies on the line through both centres, ri away from
                // centre i. For example, (0,0) with r 3 and (1,0) with r 2 give x = 0 + 3 = 3,
                // which is also 2 from centre j.
                y1 = circs[i].y - ((circs[i].y - circs[j].y) / (circs[i].r - circs[j].r)) * circs[i].r;
                GameObject t = Instantiate(nodePrefab, new Vector3(x1, y1, 0f), Quaternion.identity);
                circs[i].inst.GetComponent<LineInst>().linkNode(t);
                circs[j].inst.GetComponent<LineInst>().linkNode(t);
                nodes.Add(t);
            } else if (Mathf.Approximately(circs[i].y, circs[j].y)) {
                // Equal y: the common chord is vertical at x = (ri² - rj² - xi² + xj²) / (2(xj -
                // xi)). For example, (0,0) and (2,0), both with r 2, give x = 1 and y = ±√3.
                x1 = (circs[i].r * circs[i].r - circs[j].r * circs[j].r - circs[i].x * circs[i].x + circs[j].x * circs[j].x) / (circs[j].x - circs[i].x) / 2f;
                x2 = x1;
                y1 = circs[i].y - Mathf.Sqrt(circs[i].r * circs[i].r - (circs[i].x - x1) * (circs[i].x - x1));
                y2 = circs[i].y + Mathf.Sqrt(circs[i].r * circs[i].r - (circs[i].x - x1) * (circs[i].x - x1));
                GameObject t = Instantiate(nodePrefab, new Vector3(x1, y1, 0f), Quaternion.identity);
                circs[i].inst.GetComponent<LineInst>().linkNode(t);
                circs[j].inst.GetComponent<LineInst>().linkNode(t);
                nodes.Add(t);
                t = Instantiate(nodePrefab, new Vector3(x2, y2, 0f), Quaternion.identity);
                circs[i].inst.GetComponent<LineInst>().linkNode(t);
                circs[j].inst.GetComponent<LineInst>().linkNode(t);
                nodes.Add(t);
            } else if (Mathf.Approximately(circs[i].x, circs[j].x)) {
                // Equal x: the same as above with x and y swapped, so the chord is horizontal.
                y1 = (circs[i].r * circs[i].r - circs[j].r * circs[j].r - circs[i].y * circs[i].y + circs[j].y * circs[j].y) / (circs[j].y - circs[i].y) / 2f;
                y2 = y1;
                x1 = circs[i].x - Mathf.Sqrt(circs[i].r * circs[i].r - (circs[i].y - y1) * (circs[i].y - y1));
                x2 = circs[i].x + Mathf.Sqrt(circs[i].r * circs[i].r - (circs[i].y - y1) * (circs[i].y - y1));
                GameObject t = Instantiate(nodePrefab, new Vector3(x1, y1, 0f), Quaternion.identity);
                circs[i].inst.GetComponent<LineInst>().linkNode(t);
                circs[j].inst.GetComponent<LineInst>().linkNode(t);
                nodes.Add(t);
                t = Instantiate(nodePrefab, new Vector3(x2, y2, 0f), Quaternion.identity);
                circs[i].inst.GetComponent<LineInst>().linkNode(t);
                circs[j].inst.GetComponent<LineInst>().linkNode(t);
                nodes.Add(t);
            } else {
                // General case: d is the distance between centres, a is how far along it from
                // centre i the chord lies, and (h1,h2) is the chord's midpoint.
                float d = Mathf.Sqrt((circs[i].x - circs[j].x) * (circs[i].x - circs[j].x) + (circs[i].y - circs[j].y) * (circs[i].y - circs[j].y));
                float a = (circs[i].r * circs[i].r - circs[j].r * circs[j].r + d * d) / (2 * d);
                float h1, h2;
                h1 = circs[i].x + a * (circs[j].x - circs[i].x) / d;
                h2 = circs[i].y + a * (circs[j].y - circs[i].y) / d;
                // Half the chord's length; the two points sit this far from the midpoint,
                // perpendicular to the line between the centres.
                float k = Mathf.Sqrt(circs[i].r * circs[i].r - a * a);
                x1 = h1 + k * (circs[j].y - circs[i].y) / d;
                y1 = h2 - k * (circs[j].x - circs[i].x) / d;
                x2 = h1 - k * (circs[j].y - circs[i].y) / d;
                y2 = h2 + k * (circs[j].x - circs[i].x) / d;
                GameObject t = Instantiate(nodePrefab, new Vector3(x1, y1, 0f), Quaternion.identity);
                circs[i].inst.GetComponent<LineInst>().linkNode(t);
                circs[j].inst.GetComponent<LineInst>().linkNode(t);
                nodes.Add(t);
                t = Instantiate(nodePrefab, new Vector3(x2, y2, 0f), Quaternion.identity);
                circs[i].inst.GetComponent<LineInst>().linkNode(t);
                circs[j].inst.GetComponent<LineInst>().linkNode(t);
                nodes.Add(t);
            }
        }
    }

    // Use this for initialization
    private void Start () {
        done = false;
        predone = false;
        drewS = false;
        doneNext = false;
        // Half sizes, so they compare directly with radii in drawC.
        circSize = new Vector2[circPrefab.Length];

        for(int i = 0; i < circPrefab.Length; i++) {
            circSize[i] = circPrefab[i].GetComponent<SpriteRenderer>().bounds.size / 2f;
        }
        lineSize = linePrefab.GetComponent<SpriteRenderer>().bounds.size;

        saved = false;

        // packSelected counts from 1, so it is shifted to an index. The arrays are the level's
        // own, so changes to their slots show up in the level data.
        lvl = LevelData.packar[StoreCont.packSelected - 1].levels[LevelTileSpawner.levelselect];
        lines = lvl.linear;
        circs = lvl.circar;
        signs = lvl.signar;

        // Saved sign positions are used only when their stored pack and level match the current
        // ones.
        if (SaveLoad.savedSigns.checkState(StoreCont.packSelected,LevelTileSpawner.levelselect)) {
            signpointsx = SaveLoad.savedSigns.getSignsx();
            signpointsy = SaveLoad.savedSigns.getSignsy();
            loadsave = true;
        } else {
            loadsave = false;
        }

        // Must run before the camera and background setup below, which read mid, premid, span and
        // prespan.
        getCord();

        // Pass mid and span to the camera
        cam.GetComponent<CamMove>().setMid(mid);
        cam.GetComponent<CamMove>().setPreMid(premid);
        cam.GetComponent<CamMove>().setSpan(span);
        cam.GetComponent<CamMove>().setPreSpan(prespan);
        cam.GetComponent<CamMove>().setStart();

        // Draw background
        for(int i = 0; i < background.Length; i++) {
            // Each background layer gets the figure's centre and its larger dimension.
            background[i].GetComponent<BackroundParalax>().setVar(mid, Mathf.Max(span.x, span.y));
        }

        draw();

        // remNode is left for the first Update.
        firstframe = true;
        // Baseline for the aspect check in Update.
        aspold = cam.GetComponent<Camera>().aspect;
    }

    // Update is called once per frame
    private void Update () {
        if (firstframe) {
            firstframe = false;
            // Merges duplicate nodes once, one frame after drawing.
            remNode();
        }
        asp = cam.GetComponent<Camera>().aspect;
        // Aspects are compared rounded to hundredths. For example, 1.7781 and 1.7762 both round to
        // 178 and do not trigger a new layout. The layout is recomputed, but mid is not sent again
        // and signs are not moved.
        if (!Mathf.Approximately(Mathf.Round(asp * 100),Mathf.Round(aspold *100))) {
            getCord();
            cam.GetComponent<CamMove>().setSpanSilent(span);
            cam.GetComponent<CamMove>().setPreSpan(prespan);
            cam.GetComponent<CamMove>().changeCam();
            aspold = asp;
        }

        // Fires one frame after doneNext was set, so the pieces must be done in two frames in a
        // row with no touch in the first. It then records the level as done, clears the saved sign
        // positions, and saves.
        if (doneNext && drewS && isDone() && !saved) {
            SaveLoad.savedGame.setDone(StoreCont.packSelected, LevelTileSpawner.levelselect, true);
            SaveLoad.savedSigns.clear();
            SaveLoad.Save();
            saved = true;
            // The coroutine sets predone right away, so a touch can start the fade from now on.
            StartCoroutine(fadeDelay());
            cam.GetComponent<CamMove>().setFreeze();
            // Three flashes at the figure's centre, behind it at z 5, scaled to a fourth, a fifth
            // and 1/4.1 of spanf.
            GameObject t = Instantiate(flashPrefab, new Vector3(premid.x, premid.y, 5f), Quaternion.identity);
            t.transform.localScale = new Vector3(spanf / 4f, spanf / 4f, 1f);
            t = Instantiate(flashPrefab, new Vector3(premid.x, premid.y, 5f), Quaternion.identity);
            t.transform.localScale = new Vector3(spanf / 5f, spanf / 5f, 1f);
            t = Instantiate(flashPrefab, new Vector3(premid.x, premid.y, 5f), Quaternion.identity);
            t.transform.localScale = new Vector3(spanf / 4.1f, spanf / 4.1f, 1f);
            foreach (Sign s in signs) {
                s.inst.GetComponent<SignInst>().freeze = true;
            }
        }

        // Recomputed every frame, so any touch or any unfinished piece resets it.
        if (drewS && isDone() && !saved && Input.touchCount == 0) {
            doneNext = true;
        } else {
            doneNext = false;
        }

        if (Input.touchCount > 0) {
            if (predone || done) {
                // Once completion has begun, any touch fades to the selection scene.
                fade.GetComponent<Fadeout>().startFade("Selection");
            }
        }

    }

    /// <summary>
    /// Stores the current position of every sign under this pack and level. Setting saved also
    /// stops completion in Update from firing afterwards.
    /// </summary>
    public void saveSigns() {
        if (!saved) {
            saved = true;
            int j = signs.Length;
            float[] x = new float[j];
            float[] y = new float[j];
            for (int i = 0; i < j; i++) {
                x[i] = signs[i].inst.transform.position.x;
                y[i] = signs[i].inst.transform.position.y;
            }
            SaveLoad.savedSigns.setState(StoreCont.packSelected, LevelTileSpawner.levelselect, x, y);
            SaveLoad.Save();
        }
    }

    /// <summary>
    /// predone is true at once, and done one second later.
    /// </summary>
    private IEnumerator fadeDelay() {
        predone = true;
        yield return new WaitForSeconds(1f);
        done = true;
    }

    /// <summary>
    /// Signs appear 0.1 seconds after the figure. drewS marks that every sign instance now exists.
    /// </summary>
    private IEnumerator delayDrawS() {
        yield return new WaitForSeconds(0.1f);
        // Draw signs
        for (int i = 0; i < signs.Length; i++) {
            drawS(i);
        }
        drewS = true;
    }

}
