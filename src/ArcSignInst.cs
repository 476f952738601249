/*
 * Lets a sign be dragged with the pointer, snap onto a free overlapped NodeInst, and on release
 * either settle there, return to its last snapped spot, or go back to the spawner and be
 * destroyed. Update reads Inp each frame and moves the sign by the main camera's world point.
 * While a drag is active, the camera's CamMove drag flag is set. The trigger callbacks keep the
 * nodes list of overlapped free nodes and claim the first one. findNearest re-picks the closest
 * free node while several overlap. changeSign stores colors and sigil indexes and starts a
 * coroutine that shows the sigil picture, cycling colors when there are several.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ArcSignInst : MonoBehaviour {
    [SerializeField]
    private GameObject sigpicPrefab;
    [SerializeField]
    private GameObject pulsePrefab;
    [SerializeField]
    private Sprite[] sigSprite = new Sprite[4];
    [SerializeField]
    private AudioClip ting;
    [SerializeField]
    private AudioClip glob;

    private bool dragging;
    private Vector3 pos;
    /// <summary>
    /// offset is the gap between the sign and the pointer when the drag began, so the sign keeps
    /// its grab point instead of jumping under the pointer.
    /// </summary>
    private Vector3 offset;

    /// <summary>
    /// Nodes that were unoccupied when first overlapped; entries are removed on trigger exit and
    /// all dropped by clearNodes.
    /// </summary>
    public List<GameObject> nodes = new List<GameObject>();
    /// <summary>
    /// Position of the node this sign last claimed; Update pins the sign here while isdone is set
    /// and snapped is not.
    /// </summary>
    private Vector3 nodepos;
    public Vector3 oldpos;
    /// <summary>
    /// True while this sign holds a node claim from a trigger enter; it makes tapUp settle on
    /// nodepos and is cleared when the owned node's trigger is left.
    /// </summary>
    private bool mustsnap;

    /// <summary>
    /// Once a sign has settled on a node, wassnap makes later releases away from any node go back
    /// to oldpos instead of to the spawner.
    /// </summary>
    public bool wassnap;
    public bool isdone;
    public bool snapped;

    public GameObject spawner;

    public Color[] colors;
    public int[] sigs;
    public bool freeze;

    /// <summary>
    /// Set by clearNodes to suppress exactly one pulse on the next claim.
    /// </summary>
    private bool nextsilent;
    private bool mustdrag;

    /// <summary>
    /// The node the last pulse was shown for, so findNearest pulses only when the chosen node
    /// changes.
    /// </summary>
    private GameObject curnode;

	// Use this for initialization
	void Start () {
        mustsnap = false;
        nextsilent = false;
        snapped = false;
        isdone = false;
        freeze = false;
	}
	
	// Update is called once per frame
	void Update () {
	    // Ends the drag when the pointer is no longer down anywhere or a second touch appears,
	    // even if no release is reported on this object's own collider.
	    if(!Inp.getHitGlob() || Inp.getHitDouble())
        {
            if(dragging)
            {
                tapUp();
            }
        }
        if(dragging && !freeze)
        {
            pos = Camera.main.ScreenToWorldPoint(Inp.getPos());
            gameObject.transform.position = new Vector3(pos.x + offset.x, pos.y + offset.y, 0f);
            // With a single overlapped node the claim made in OnTriggerEnter2D stands;
            // nearest-node choice only matters when two or more overlap.
            if(nodes.Count > 1)
            {
                findNearest();
            }
        }
        if(Inp.getHitDown(gameObject))
        {
            tapDown();
        }
        if(Inp.getHitUp(gameObject))
        {
            tapUp();
        }
        if(isdone)
        {
            if (!snapped)
                gameObject.transform.position = nodepos;
        }
	}

    public void tapUp()
    {
        if (dragging)
        {
            // Camera drag is released and the drop sound played only when a drag was active, since
            // tapUp is also called from Update when no drag is active.
            Camera.main.GetComponent<CamMove>().setDrag(false);
            GetComponent<AudioSource>().PlayOneShot(glob);
        }
        // Three outcomes are checked in order: snap to the claimed node, else go back to the last
        // snapped place, else, if still dragging, hand the sign back. A call that matches none
        // changes nothing.
        if (mustsnap)
        {
            dragging = false;
            gameObject.transform.position = nodepos;
            isdone = true;
            wassnap = true;
            // Remembers this node so a later drop off any node returns here.
            oldpos = nodepos;
        }
        else if (wassnap)
        {
            snapped = true;
            gameObject.transform.position = oldpos;
            dragging = false;
        }
        else if (dragging)
        {
            dragging = false;
            // Never placed on a node, so the spawner gets the sign back before this object is
            // destroyed.
            spawner.GetComponent<ArcadeSigilSpawner>().returnSigil(gameObject);
            Destroy(gameObject);
        }
    }

    public void tapDown()
    {
        // No new drag while one is running, while frozen, while the camera itself is being
        // dragged, or during a two-finger touch.
        if(!dragging && !freeze && !(Camera.main.GetComponent<CamMove>().dragging) && !(Inp.getHitDouble()))
        {
            dragging = true;
            // Example: sign at (2, 1) and pointer at world (1.5, 1) give offset (0.5, 0); when the
            // pointer later reaches (3, 0), Update places the sign at (3.5, 0).
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(Inp.getPos());
            Camera.main.GetComponent<CamMove>().setDrag(true);
            // Clearing isdone stops Update from pinning the sign back onto its node while it is
            // being moved.
            isdone = false;
            GetComponent<AudioSource>().PlayOneShot(ting);
        }
    }

    /// <summary>
    /// Starts a drag whenever the global pointer is down, even if already dragging, unlike
    /// tapDown.
    /// </summary>
    public void tapDownGlob()
    {
        if (!freeze && Inp.getHitGlob() && !(Inp.getHitDouble()))
        {
            dragging = true;
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(Inp.getPos());
            Camera.main.GetComponent<CamMove>().setDrag(true);
            isdone = false;
            GetComponent<AudioSource>().PlayOneShot(ting);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other != null && other.gameObject != null && other.gameObject.GetComponent<NodeInst>() != null)
        {
            // An occupied node is ignored completely and is not even added to nodes, so
            // findNearest never considers it.
            if (!(other.gameObject.GetComponent<NodeInst>().ocupied))
            {
                nodes.Add(other.gameObject);
                // The node is claimed directly only when it is the sole overlap and the sign is
                // not already placed; otherwise the nearest free node is chosen again.
                if (!isdone && nodes.Count == 1)
                {
                    other.gameObject.GetComponent<NodeInst>().ocupied = true;
                    nodepos = other.gameObject.transform.position;
                    other.gameObject.GetComponent<NodeInst>().changeNode(gameObject);
                    if (!nextsilent)
                    {
                        if(dragging)
                        {
                            // The pulse appears only during a drag, tinted with the first color.
                            GameObject pulse = Instantiate(pulsePrefab, nodepos, Quaternion.identity);
                            pulse.GetComponent<SpriteRenderer>().color = colors[0];
                        }
                    }
                    else
                    {
                        nextsilent = false;
                    }
                    curnode = other.gameObject;
                    mustsnap = true;
                    isdone = true;
                    // Setting isdone and snapped together means Update does not pin the sign while
                    // it is still being dragged.
                    snapped = true;
                }
                else 
                {
                    if(snapped)
                        findNearest();
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.gameObject.GetComponent<NodeInst>() != null)
        {
            if (nodes.Contains(other.gameObject))
            {
                // The entry is removed whether or not this sign owns the node.
                nodes.Remove(other.gameObject);
            }
            // Only the node this sign owns is freed, and dropping mustsnap makes a release away
            // from any node fall back to oldpos or the spawner.
            if(other.gameObject.GetComponent<NodeInst>().sign == gameObject)
            {
                other.gameObject.GetComponent<NodeInst>().changeNode(null);
                other.gameObject.GetComponent<NodeInst>().ocupied = false;
                isdone = false;
                mustsnap = false;
            }
        }
    }

    public void clearNodes()
    {
        nodes.Clear();
        nextsilent = true;
    }

    private void findNearest()
    {
        int index = 0;
        // Starts from no best, so the first free node wins; the list must not be empty.
        float dist = Mathf.Infinity;
        for(int i=0; i<nodes.Count; i++)
        {
            // Any node this sign holds is freed first, so that it competes as a free node in the
            // same pass and can be chosen again.
            if((nodes[i].GetComponent<NodeInst>().sign == gameObject))
            {
                nodes[i].GetComponent<NodeInst>().changeNode(null);
                nodes[i].GetComponent<NodeInst>().ocupied = false;
            }
            // A closer free node must beat the current best by more than 2% to win, which keeps the
            // choice from flickering between nodes at nearly equal distance.
            if (((nodes[i].transform.position - gameObject.transform.position).magnitude < (.98f*dist)) && !nodes[i].GetComponent<NodeInst>().ocupied)
            {
                index = i;
                dist = (nodes[i].transform.position - gameObject.transform.position).magnitude;
            }
        }
        // If every listed node belongs to another sign, index stays 0, this check fails and no
        // node is claimed.
        if(!(nodes[index].GetComponent<NodeInst>().ocupied))
        {
            nodes[index].GetComponent<NodeInst>().ocupied = true;
            nodepos = nodes[index].transform.position;
            nodes[index].GetComponent<NodeInst>().changeNode(gameObject);
            // Re-choosing the node already held repeats the claim silently; a pulse is shown only
            // on a real change.
            if (curnode != nodes[index])
            {
                if (!nextsilent)
                {
                    if (dragging)
                    {
                        GameObject pulse = Instantiate(pulsePrefab, nodepos, Quaternion.identity);
                        pulse.GetComponent<SpriteRenderer>().color = colors[0];
                    }
                }
                else
                {
                    nextsilent = false;
                }
                curnode = nodes[index];
            }
        }
    }

    public void changeSign(Color[] signcolors, int[] signsigs)
    {
        colors = signcolors;
        sigs = signsigs;
        // Each call starts another color coroutine alongside any already running.
        StartCoroutine(changeColor());
    }

    private IEnumerator delayPos(Vector3 p)
    {
        yield return new WaitForSeconds(.1f);
        gameObject.transform.position = p;
    }

    private IEnumerator changeColor()
    {
        // Index of the color shown before the first change, so the first pick already differs from
        // it.
        int preRand = Mathf.FloorToInt(UnityEngine.Random.value * colors.Length);
        while (true)
        {
            if (colors.Length == 1)
            {
                GameObject pic = Instantiate(sigpicPrefab);
                // Entries in sigs are 1-based indexes into sigSprite.
                pic.GetComponent<SignPic>().setPic(colors[0], sigSprite[sigs[0] - 1]);
                gameObject.GetComponent<SpriteRenderer>().color = colors[0];
                pic.transform.position = gameObject.transform.position;
                pic.transform.parent = gameObject.transform;
                pic.GetComponent<Animator>().SetBool("fade", false);
                break;
            }
            else
            {
                // Draws from Length - 1 slots and shifts past preRand, so the same color never
                // shows twice in a row. With 3 colors and preRand 1, a draw of 0 stays 0 and a
                // draw of 1 becomes 2. The Min keeps a draw of exactly 1.0 inside the range.
                int rand = Mathf.Min(Mathf.FloorToInt(UnityEngine.Random.value * (colors.Length - 1)), colors.Length - 2);
                if (rand >= preRand)
                {
                    rand++;
                }
                preRand = rand;
                GameObject pic = Instantiate(sigpicPrefab);
                pic.GetComponent<SignPic>().setPic(colors[rand], sigSprite[sigs[rand] - 1]);
                gameObject.GetComponent<SpriteRenderer>().color = colors[rand];
                pic.transform.position = gameObject.transform.position;
                pic.transform.parent = gameObject.transform;
                pic.GetComponent<Animator>().SetBool("fade", true);
                pic.GetComponent<SignPic>().desPic();
                if (gameObject == null)
                {
                    break;
                }
                // Each color is kept for 1.5 seconds before the next pick.
                yield return new WaitForSeconds(1.5f);
            }
        }
    }
}
