/*
 * A draggable symbol that snaps onto free nodes. Taps reach it through Inp, or through SignPic
 * children that forward them. CamMove on the main camera holds the one symbol being dragged, and
 * tapDown hands the drag to whichever symbol is nearer the pointer. Trigger events collect the
 * overlapping nodes, and the symbol claims one by setting ocupied and calling changeNode, which
 * gives the node this symbol's colors. changeSign sets colors and sprite numbers, then starts a
 * coroutine that cycles the pictures.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SignInst : MonoBehaviour {

	/// <summary>
	/// Set once a node is claimed on trigger entry, so releasing the drag snaps to nodepos; cleared
	/// when that node leaves the trigger.
	/// </summary>
	bool mustsnap;
	/// <summary>
	/// Lets Update apply the isdone snap only once, until a new drag or an exit resets it.
	/// </summary>
	bool snapped;

	public bool isdone;

	public Color[] colors;
	public int[] sigs;

    /// <summary>
    /// While true, the symbol neither follows the pointer nor starts a drag.
    /// </summary>
    public bool freeze;

	[SerializeField]
	GameObject sigpicPrefab;
	[SerializeField]
	GameObject pulsePrefab;

	bool dragging;
	Vector3 pos;
	Vector3 offset;

	/// <summary>
	/// Nodes overlapping this symbol's trigger that were free when they entered.
	/// </summary>
	public List<GameObject> nodes = new List<GameObject>();

	Vector3 nodepos;

	bool mustdrag;

	[SerializeField]
	AudioClip ting;
	[SerializeField]
	AudioClip glob;

	[SerializeField]
	Sprite[] sigSprite = new Sprite[4];

	/// <summary>
	/// The last node claimed; a pulse spawns only when the claim moves to a different node.
	/// </summary>
	GameObject curnode;

	// Use this for initialization
	void Start () {
		mustsnap = false;
		isdone = false;
        freeze = false;
		snapped = false;
	}
	
	// Update is called once per frame
	void Update () {

		// Ends any drag when Inp.getHitGlob is false or Inp.getHitDouble is true, even if the
		// pointer has left this object.
		if (!Inp.getHitGlob() || Inp.getHitDouble()) {
			if (dragging) {
				tapUp();
			}
		}

		if (dragging && !freeze) {
			pos = Camera.main.ScreenToWorldPoint(Inp.getPos());
			// offset keeps the grabbed point under the pointer; z is held at 0.
			gameObject.transform.position = new Vector3(pos.x + offset.x, pos.y + offset.y, 0);

			// With a single overlapping node, the claim made on entry stands.
			if (nodes.Count > 1) {
				findNearest();
			}
		}

		if (Inp.getHitDown(gameObject)) {
			tapDown();
		}
		if (Inp.getHitUp(gameObject)) {
			tapUp();
		}

		// A claim in OnTriggerEnter2D sets isdone; this moves the symbol onto the claimed node
		// once.
		if (isdone && !snapped) {
			gameObject.transform.position = nodepos;
			snapped = true;
		}

	}

	public void tapUp() {
		if (dragging) {
			// Clears the drag flag and the dragged symbol on CamMove, so another symbol can start
			// a drag.
			Camera.main.GetComponent<CamMove>().setDrag(false);
			Camera.main.GetComponent<CamMove>().sig = null;
			dragging = false;
			GetComponent<AudioSource>().PlayOneShot(glob);
		}

		if (mustsnap) {
			gameObject.transform.position = nodepos;
			isdone = true;
			snapped = true;
		}
	}

	public void tapDown() {
		if (!freeze) {
			if (!dragging && !Inp.getHitDouble()) {
				// If CamMove already drags another symbol, this one takes over only when it is
				// nearer the pointer. Squared distances keep the same order without a root.
				if (!Camera.main.GetComponent<CamMove>().dragging) {
					dragging = true;
					offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(Inp.getPos());
					Camera.main.GetComponent<CamMove>().setDrag(true);
					Camera.main.GetComponent<CamMove>().sig = gameObject;
					isdone = false;
					snapped = false;
					GetComponent<AudioSource>().PlayOneShot(ting);
				} else {
					if (gameObject != Camera.main.GetComponent<CamMove>().sig) {
						if ((gameObject.transform.position - Camera.main.ScreenToWorldPoint(Inp.getPos())).sqrMagnitude < (Camera.main.GetComponent<CamMove>().sig.transform.position - Camera.main.ScreenToWorldPoint(Inp.getPos())).sqrMagnitude) {
							dragging = true;
							offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(Inp.getPos());
							isdone = false;
							snapped = false;
							// The other symbol stops without touching CamMove, which stays in drag
							// mode for this one.
							Camera.main.GetComponent<CamMove>().sig.GetComponent<SignInst>().silentDrop();

							Camera.main.GetComponent<CamMove>().sig = gameObject;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Drops the drag without the camera call or sound, because the drag carries on in the symbol
	/// that took it.
	/// </summary>
	public void silentDrop() {
		if (dragging) {
			dragging = false;
			if (mustsnap) {
				gameObject.transform.position = nodepos;
				isdone = true;
				snapped = true;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		// A node already occupied when it enters isn't added. The first node entered while not
		// done is claimed at once; any later ones go through findNearest.
		if (other != null && other.gameObject != null && other.gameObject.GetComponent<NodeInst>() != null) {
			if (!other.gameObject.GetComponent<NodeInst>().ocupied) {
				nodes.Add(other.gameObject);
				if (!isdone && nodes.Count == 1) {
					other.gameObject.GetComponent<NodeInst>().ocupied = true;
					nodepos = other.gameObject.transform.position;
					other.gameObject.GetComponent<NodeInst>().changeNode(gameObject);
					if (dragging) {
						// The pulse is tinted with colors[0], so colors must be set and non-empty
						// before a drag reaches a node.
						GameObject temp = Instantiate(pulsePrefab, nodepos, Quaternion.identity);
						temp.GetComponent<SpriteRenderer>().color = colors[0];
					}
					curnode = other.gameObject;
					mustsnap = true;
					isdone = true;
				} else {
					findNearest();
				}
			}
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.gameObject.GetComponent<NodeInst>() != null) {
			if (nodes.Contains(other.gameObject)) {
				nodes.Remove(other.gameObject);
			}
			// Frees the node only if it holds this symbol, then resets the snap state for the next
			// claim.
			if (other.gameObject.GetComponent<NodeInst>().sign == gameObject) {
				other.gameObject.GetComponent<NodeInst>().changeNode(null);
				other.gameObject.GetComponent<NodeInst>().ocupied = false;
				isdone = false;
				snapped = false;
				mustsnap = false;
				curnode = null;
			}

		}
	}

	/// <summary>
	/// Releases every node this symbol holds, then claims the closest free one; a free node must be
	/// under 98% of the current best distance to win, which stops flicker between near-equal nodes.
	/// Needs at least one node in the list.
	/// </summary>
	void findNearest() {
		int curid = 0;
		float curdis = Mathf.Infinity;
		for (int i = 0; i < nodes.Count; i++) {
			if (nodes[i].GetComponent<NodeInst>().sign == gameObject) {
				nodes[i].GetComponent<NodeInst>().changeNode(null);
				nodes[i].GetComponent<NodeInst>().ocupied = false;
			}
			if ((nodes[i].transform.position - gameObject.transform.position).magnitude < 0.98f * curdis) {
				if (!nodes[i].GetComponent<NodeInst>().ocupied) {
					curid = i;
					curdis = (nodes[i].transform.position - gameObject.transform.position).magnitude;
				}
			}
		}
		// curid stays 0 when no free node was nearer, and this check keeps an occupied node 0 from
		// being claimed. Nodes this symbol held were freed in the loop, so it may reclaim the same
		// one.
		if (!nodes[curid].GetComponent<NodeInst>().ocupied) {
			nodes[curid].GetComponent<NodeInst>().ocupied = true;
			nodepos = nodes[curid].transform.position;
			nodes[curid].GetComponent<NodeInst>().changeNode(gameObject);
			if (curnode != nodes[curid] ) {
				if (dragging) {
					GameObject temp = Instantiate(pulsePrefab, nodepos, Quaternion.identity);
					temp.GetComponent<SpriteRenderer>().color = colors[0];
				}
				curnode = nodes[curid];
			}
		}
	}

	public void changeSign(Color[] signcolors, int[] signsigs) {
		colors = signcolors;
		sigs = signsigs;
		StartCoroutine(changeColor());
	}

	IEnumerator changeColor() {

		int preRand = Mathf.FloorToInt(Random.value * colors.Length);

		while (true) {
			if (colors.Length == 1) {
				GameObject tempPic = Instantiate(sigpicPrefab);
				// sigs holds 1-based sprite numbers. A single color gets one lasting picture, and
				// the loop ends.
				tempPic.GetComponent<SignPic>().setPic(colors[0], sigSprite[sigs[0] - 1]);
				gameObject.GetComponent<SpriteRenderer>().color = colors[0];
				tempPic.transform.position = gameObject.transform.position;
				tempPic.transform.parent = gameObject.transform;
				tempPic.GetComponent<Animator>().SetBool("fade", false);
				break;
			}
			// Picks a color other than the last one: it draws among Length-1 values and skips past
			// preRand. Example: with three colors and preRand 1, the draw gives 0 or 1 and 1
			// becomes 2, so the index is 0 or 2. Min keeps a Random.value of 1 in range.
			int rand = Mathf.Min(Mathf.FloorToInt(Random.value * (colors.Length - 1)), colors.Length - 2);
			if (rand >= preRand) {
				rand++;
			}
			preRand = rand;
			GameObject temp = Instantiate(sigpicPrefab);
			temp.GetComponent<SignPic>().setPic(colors[rand], sigSprite[sigs[rand] - 1]);
			gameObject.GetComponent<SpriteRenderer>().color = colors[rand];
			temp.transform.position = gameObject.transform.position;
			temp.transform.parent = gameObject.transform;
			// Each cycling picture fades and is later removed through desPic; a new one comes
			// every 1.5 seconds.
			temp.GetComponent<Animator>().SetBool("fade", true);
			temp.GetComponent<SignPic>().desPic();
			if (gameObject == null) {
				break;
			}
			yield return new WaitForSeconds(1.5f);
		}

	}
}
