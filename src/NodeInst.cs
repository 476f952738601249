using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A board node that takes on the colour of the symbol placed on it and records the lines attached
/// to it.
/// </summary>
public class NodeInst : MonoBehaviour {



	public bool ocupied;

    public Color[] colors;

    public GameObject sign;
    public List<GameObject> lines = new List<GameObject>();

    ParticleSystem par;

    public void linkLine(GameObject line) {
        lines.Add(line);
        ConsolidateNodes();
    }

    /// <summary>
    /// Removes null and repeated line entries; stepping j back after removing index j, or i back
    /// and starting its pass again after removing index i, rechecks the element that shifted into
    /// its place.
    /// </summary>
    public void ConsolidateNodes() {
        int size = lines.Count;

        for (int i = 0; i < size - 1; i++) {
            for (int j = i + 1; j < size; j++) {
                if (lines[j] == null) {
                    lines.RemoveAt(j);
                    size--;
                    j--;
                } else if (lines[i] == null) {
                    lines.RemoveAt(i);
                    size--;
                    i--;
                    break;
                } else if (lines[i] == lines[j]) {
                    lines.RemoveAt(j);
                    size--;
                    j--;
                }
            }
        }
    }

    // Use this for initialization
    void Start () {
		ocupied = false;
		par = gameObject.GetComponent<ParticleSystem>();
        // With glow turned off, any particles already emitted are cleared as well as stopped.
        if (PlayerPrefs.GetInt("OptionsGlow") == 1) {
			GetComponent<ParticleSystem>().Clear();
			GetComponent<ParticleSystem>().Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {
        if (sign != null) {
            GetComponent<SpriteRenderer>().color = sign.GetComponent<SpriteRenderer>().color;
            par.startColor = GetComponent<SpriteRenderer>().color;
        } else {
            GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    /// <summary>
    /// Passing null empties the node; otherwise its colour set is taken from whichever symbol
    /// component the object carries.
    /// </summary>
    public void changeNode(GameObject signp) {
        sign = signp;
        if (signp == null) {
            par.Stop();
            colors = null;
        } else {
            if (signp.GetComponent<SignInst>() != null) {
                colors = signp.GetComponent<SignInst>().colors;
            } else if (signp.GetComponent<ArcSignInst>() != null) {
                colors = signp.GetComponent<ArcSignInst>().colors;
            }
            if (PlayerPrefs.GetInt("OptionsGlow") == 0) {
                par.Play();
            }
        }
    }
}
