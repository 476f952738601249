/*
 * Tracks the nodes a line joins and colors the line from the symbols that sit on them. linkNode
 * stores a node and adds this line to that node's own list, and ConsolidateNodes drops nodes at
 * the same spot. Each frame Update reads the colors arrays of nodes whose sprite isn't white;
 * NodeInst takes those arrays from the symbol placed on it. Only when exactly two such nodes have
 * non-null arrays sharing a color other than white does the line take that color, set isdone and
 * start its particles. Any other case leaves the line translucent white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineInst : MonoBehaviour {


    public List<GameObject> nodes = new List<GameObject>();
    float nodeerr = 0.1f;

    public bool isdone;

    /// <summary>
    /// Stays true for one second after Start, until consolodateBool clears it.
    /// </summary>
    public bool firstframe;

	ParticleSystem par;

	public Color fade;

    bool notwhite;

    Color color1;
    Color color2;
    /// <summary>
    /// Set when a third non-white node is seen in a frame, which forces the white branch.
    /// </summary>
    bool tomuch;

    Color[] color1ar = new Color[0];
    Color[] color2ar = new Color[0];


    /// <summary>
    /// Unlike linkNodeSilent, this also registers the line on the node's NodeInst; both then drop
    /// repeated entries.
    /// </summary>
    public void linkNode(GameObject node) {
        nodes.Add(node);
        node.GetComponent<NodeInst>().linkLine(this.gameObject);
        distictNodes();
    }

    public void linkNodeSilent(GameObject node) {
        nodes.Add(node);
        distictNodes();
    }

    /// <summary>
    /// Keeps the first copy of each object. After a removal j steps back, so the element shifted
    /// into place j is checked too. Example: [A, B, A, A] becomes [A, B].
    /// </summary>
    void distictNodes() {
        int size = nodes.Count;

        for (int i = 0; i < size; i++) {
            for (int j = i + 1; j < size; j++) {
                if (nodes[i] == nodes[j]) {
                    nodes.RemoveAt(j);
                    j--;
                    size--;
                }
            }
        }
    }

    public int nodeNum() {
        return nodes.Count;
    }

    public void clearNodes() {
        nodes.Clear();
    }

    /// <summary>
    /// Returns the sign of each non-null node in order; an entry is null where a node holds no
    /// symbol.
    /// </summary>
    public List<GameObject> nodeCheck() {
        List<GameObject> temp = new List<GameObject>();
        for (int i = 0; i < nodes.Count; i++) {
            if (nodes[i] != null) {
                temp.Add(nodes[i].GetComponent<NodeInst>().sign);
            }
        }
        return temp;
    }

    /// <summary>
    /// Treats two nodes within nodeerr (0.1) on both x and y as one position and keeps the earlier;
    /// null entries are removed as found, and the element that shifts into a removed place is
    /// checked again.
    /// </summary>
    public void ConsolidateNodes() {
        int size = nodes.Count;

        for (int i = 0; i < size - 1; i++) {
            for (int j = i + 1; j < size; j++) {
                if (nodes[j] == null) {
                    nodes.RemoveAt(j);
                    size--;
                    j--;
                } else if (nodes[i] == null) {
                    nodes.RemoveAt(i);
                    size--;
                    i--;
                    break;
                } else if (Mathf.Abs(nodes[i].transform.position.x - nodes[j].transform.position.x) < nodeerr) {
                    if (Mathf.Abs(nodes[i].transform.position.y - nodes[j].transform.position.y) < nodeerr) {
                        nodes.RemoveAt(j);
                        size--;
                        j--;
                    }
                }
            }
        }
    }

    void Start() {
		par = gameObject.GetComponent<ParticleSystem>();
		par.Stop();
        tomuch = false;
		isdone = false;
		firstframe = true;
        StartCoroutine(consolodateBool());
		fade = new Color(0, 0, 0, 0);
	}

    IEnumerator consolodateBool() {
        yield return new WaitForSeconds(1);
        firstframe = false;
    }
    
    /// <summary>
    /// Everything is rebuilt each frame, so nothing from the last frame carries over.
    /// </summary>
    void Update() {
        color1ar = new Color[0];
        color2ar = new Color[0];
        color1 = Color.black;
        color2 = Color.black;
        tomuch = false;

        foreach (GameObject node in nodes) {
            if (node == null) {
                continue;
            }

            notwhite = node.GetComponent<SpriteRenderer>().color != Color.white;

            if (notwhite) {

                // Here color1 turns white only as a marker that the first slot is taken; the real
                // shared color comes from the arrays below.
                if (color1 == Color.black) {
                    color1ar = node.GetComponent<NodeInst>().colors;
                    color1 = Color.white;
                } else if (color2 == Color.black) {
                    color2 = node.GetComponent<SpriteRenderer>().color;
                    color2ar = node.GetComponent<NodeInst>().colors;
                    color1 = Color.white;
                } else {
                    tomuch = true;
                }

            }
        }

        // Example: arrays {red, blue} and {blue} match on blue, so both slots become blue. With
        // one colored node, color2ar stays empty and nothing matches. When several colors match,
        // the last pair found wins.
        if (color1ar != null && color2ar != null) {
            foreach (Color a in color1ar) {
                foreach (Color b in color2ar) {
                    if (a == b) {
                        color1 = a;
                        color2 = b;
                    }
                }
            }
        }

        // Empty slots become white, so with no shared color the line ends up translucent white
        // through one of the two branches below.
        if (color1 == Color.black) {
            color1 = Color.white;
        }
        if (color2 == Color.black) {
            color2 = Color.white;
        }

        // The single & evaluates both sides. The particles play only while OptionsGlow is 0.
        if (color1 == color2 & !tomuch) {
            if (color1 != Color.white) {
                GetComponent<SpriteRenderer>().color = color1 - fade;
                isdone = true;
                par.startColor = color1;
                if (PlayerPrefs.GetInt("OptionsGlow") == 0) {
                    par.Play();
                }
            } else {
                GetComponent<SpriteRenderer>().color = color1 - new Color(0, 0, 0, 0.4f);
                isdone = false;
                par.Stop();
            }
        } else {
            GetComponent<SpriteRenderer>().color = Color.white - new Color(0, 0, 0, 0.4f);
			isdone = false;
			par.Stop();
		}

	}
}
