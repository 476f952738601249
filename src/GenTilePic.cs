/*
 * Draws a small preview of one level inside a level-select tile. setLvl loads that level's lines
 * and circles, and draw finds their bounding box and a scale that fits the picture to 65% of the
 * tile. It then spawns one sprite per line and per circle, and one digit sprite per decimal digit
 * of the 1-based level number. Every spawned piece copies the tile's current tint, so the tile's
 * colour must be set before setLvl runs.
 */
using UnityEngine;

public class GenTilePic : MonoBehaviour
{
    [SerializeField]
    private GameObject circPrefab;
    [SerializeField]
    private GameObject linePrefab;
    [SerializeField]
    private Sprite[] numbers = new Sprite[10];
    [SerializeField]
    private GameObject numberPrefab;
    private int pack, level;
    private Level lvl;
    private Line[] lines;
    private Circ[] circs;
    private Vector2 lineSize, circSize;
    private float squareSize, squareScale;
    private float minx, miny, maxx, maxy;
    private Vector2 mid;
    private Vector2 tileMid;
    private float span;
    /// <summary>
    /// Subtracted from the circle sprite's radius before scaling, so the drawn ring comes out
    /// slightly larger than the raw ratio would give.
    /// </summary>
    private float circcrop = 0.1f;
    /// <summary>
    /// numOffset and numspace are fractions of the tile width, used for the inset of the digits
    /// from the corner and the step between digits.
    /// </summary>
    private float numOffset = 0.15f;
    private float numspace = 0.1f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void setLvl(int p, int i)
    {
        pack = p;
        level = i;
        // pack is a zero-based index into LevelData.packar.
        lvl = LevelData.packar[pack].levels[level];
        lines = lvl.linear;
        circs = lvl.circar;
        draw();
    }
    public void draw()
    {

        // Seeds the bounds with a real point so the loops below can use Min and Max. With no lines
        // and no circles, the bounds keep whatever the fields already hold.
        if (lines.Length > 0)
        {
            minx = lines[0].x1; miny = lines[0].y1; maxx = lines[0].x1; maxy = lines[0].y1;
        }
        else if (circs.Length > 0)
        {
            minx = circs[0].x; miny = circs[0].y; maxx = circs[0].x; maxy = circs[0].y;
        }

        for (int i = 0; i < lines.Length; i++)
        {
            minx = Mathf.Min(minx, lines[i].x1, lines[i].x2);
            maxx = Mathf.Max(maxx, lines[i].x1, lines[i].x2);
            miny = Mathf.Min(miny, lines[i].y1, lines[i].y2);
            maxy = Mathf.Max(maxy, lines[i].y1, lines[i].y2);
        }

        // Circles widen the box by their radius on every side, while lines only add their
        // endpoints.
        for (int i = 0; i < circs.Length; i++)
        {
            minx = Mathf.Min(minx, circs[i].x - circs[i].r);
            maxx = Mathf.Max(maxx, circs[i].x + circs[i].r);
            miny = Mathf.Min(miny, circs[i].y - circs[i].r);
            maxy = Mathf.Max(maxy, circs[i].y + circs[i].r);
        }

        mid = new Vector2((maxx + minx) / 2, (maxy + miny) / 2);
        span = Mathf.Max(maxx - minx, maxy - miny);

        squareSize = gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
        squareScale = gameObject.transform.localScale.x;

        circSize = circPrefab.GetComponent<SpriteRenderer>().bounds.size / 2;
        lineSize = linePrefab.GetComponent<SpriteRenderer>().bounds.size;
        tileMid = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
        // Divides level units by this to get world units. For example, an extent of 10 on a tile 2
        // units wide gives 10 / 2 / 0.65 ≈ 7.69, so the picture spans 10 / 7.69 = 1.3 units, which
        // is 65% of the tile.
        span = span / squareSize / 0.65f;

        for (int i = 0; i < lines.Length; i++)
        {
            drawL(i);
        }

        for (int i = 0; i < circs.Length; i++)
        {
            drawC(i);
        }

        // Places one digit per decimal digit of level + 1, from the right moving left. For level
        // 41 the shown number is 42: i = 0 gives 42 % 10 / 1 = 2, i = 1 gives 42 % 100 / 10 = 4,
        // and i = 2 stops because 100 > 42.
        for (int i = 0; Mathf.Pow(10, i) <= level + 1; i++)
        {
            // Starts near the tile's top-right corner and steps left by numspace tile widths per
            // digit. z of -1 keeps the digits in front of the drawing at z 1.
            Vector3 numPos = new Vector3(tileMid.x + (0.5f - numOffset - i * numspace) * squareSize, tileMid.y + (0.5f - numOffset) * squareSize, -1f);
            Quaternion numQuat = Quaternion.identity;
            GameObject newnum = Instantiate(numberPrefab, numPos, numQuat);
            newnum.transform.localScale = new Vector3(squareScale * 4, squareScale * 4, 1);
            int dig = Mathf.FloorToInt((level + 1) % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i));
            newnum.GetComponent<SpriteRenderer>().sprite = numbers[dig];
        }
    }

    public void drawC(int i)
    {

        // Recentres the circle on the bounding-box middle and shrinks it by span before moving it
        // onto the tile centre.
        Vector3 pos = new Vector3((circs[i].x - mid.x) / span + tileMid.x, (circs[i].y - mid.y) / span + tileMid.y, 1f);
        Quaternion quat = Quaternion.identity;

        GameObject newobj = Instantiate(circPrefab, pos, quat);
        // circSize holds half of the sprite's bounds, which is the sprite's radius. Dividing the
        // level radius by it, less circcrop, and then by span gives a uniform scale.
        newobj.transform.localScale = new Vector3((circs[i].r) / (circSize.x - circcrop) / span, (circs[i].r) / (circSize.x - circcrop) / span, 1f);
        newobj.GetComponent<SpriteRenderer>().color = gameObject.GetComponent<SpriteRenderer>().color;

    }
    public void drawL(int i)
    {

        float dist = Mathf.Sqrt(
        (lines[i].x1 - lines[i].x2) *
        (lines[i].x1 - lines[i].x2)
            +
        (lines[i].y1 - lines[i].y2) *
        (lines[i].y1 - lines[i].y2));

        Vector3 pos = new Vector3(((lines[i].x1 + lines[i].x2) / 2 - mid.x) / span + tileMid.x, ((lines[i].y1 + lines[i].y2) / 2 - mid.y) / span + tileMid.y, 1f);
        // Atan rather than Atan2 yields an angle between -90 and 90 degrees. This is enough
        // because a segment looks the same when turned by 180 degrees, and a vertical segment's
        // infinite slope gives 90 degrees.
        Quaternion quat = Quaternion.Euler(new Vector3(0, 0, Mathf.Rad2Deg * (Mathf.Atan((lines[i].y1 - lines[i].y2) / (lines[i].x1 - lines[i].x2)))));

        GameObject newobj = Instantiate(linePrefab, pos, quat);


        // Stretches the line sprite along its own x axis so its length matches the segment length
        // after scaling by span.
        newobj.transform.localScale = new Vector3(dist / lineSize.x / span, 1f, 1f);
        newobj.GetComponent<SpriteRenderer>().color = gameObject.GetComponent<SpriteRenderer>().color;
    }

}
