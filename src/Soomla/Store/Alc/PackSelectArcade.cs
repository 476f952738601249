/*
 * An arcade pack button: it swaps its border sprite when a saved arcade run exists for its pack
 * and draws the stored high score from digit sprites. A tap sets the selected pack and fades to
 * ArcadePlay. The layout fields are doubled by sfactor in Start, so their declared values are
 * half-scale.
 */
using UnityEngine;

namespace Soomla.Store.Alc {
	public class PackSelectArcade : MonoBehaviour {
		
		// Use this for initialization

		[SerializeField]
		private Sprite[] numbers = new Sprite[10];
		[SerializeField]
		private AudioClip ting;
		[SerializeField]
		private GameObject fade;
		[SerializeField]
		private Sprite glow;
		[SerializeField]
		private Sprite savedPic;
		[SerializeField]
		private GameObject border;
		[SerializeField]
		private Sprite glowbord;
		[SerializeField]
		private GameObject numberPrefab;
		[SerializeField]
		private int packNo;
		float prespos;
		public bool pressable = true;
		int score;
		GameObject[] nums;
		private float numOffsetx = 1.95f;
		private float numOffsety = 0.2f;
		private float numspace = 0.14f;
		private float sfactor = 2.0f;
		
		
		void Start () {
			if(SaveLoad.savedSignsArc.checkState(packNo)){
				border.GetComponent<SpriteRenderer>().sprite = savedPic;
			}
			numOffsetx = numOffsetx*sfactor;
			numOffsety = numOffsety*sfactor;
			numspace = numspace*sfactor;
			// A missing key reads as 0, so no digits are drawn.
			score = PlayerPrefs.GetInt("HS"+packNo);
			//instantiate score
			if(score>0) {
				// Digit count taken from score; for 99 that gives 2 slots, matching the loop
				// below.
				nums = new GameObject[(Mathf.FloorToInt(Mathf.Log10(score)))+1];
				// Digit i is the 10^i place, placed right to left from x+3.75, each numspace (0.28
				// after scaling) further left.
				for (int i = 0; Mathf.Pow(10,i) <= score; i++) {
					Vector3 tempos = new Vector3(this.transform.position.x+3.75f - i*numspace, this.transform.position.y-0.3f, -3);
					Quaternion tempquat = Quaternion.identity;
					nums[i] = Instantiate(numberPrefab, tempos, tempquat);
					// Example: score 472 with i=1 gives 472 % 100 = 72, then 72/10 = 7.2, floored
					// to 7.
					int nr = Mathf.FloorToInt((score%Mathf.Pow(10,i+1))/Mathf.Pow(10,i));
					nums[i].GetComponent<SpriteRenderer>().sprite = numbers[nr];
					nums[i].transform.localScale = new Vector3 (sfactor,sfactor,1);
				}
			}
		}
		
		// Update is called once per frame
		void Update () {
			if(Inp.getHitDown(gameObject)) {
				prespos = Input.mousePosition.y;
			}
			if(Inp.getHitUp(gameObject)) {
				if(Mathf.Abs(prespos-Input.mousePosition.y) < 1.0f) {
					if (Input.mousePosition.y/Screen.height > 0.2f) {
						StoreCont.packSelected = packNo; //pack nr
						this.GetComponent<AudioSource>().PlayOneShot(ting);
						this.GetComponent<SpriteRenderer>().sprite = glow;
						border.GetComponent<SpriteRenderer>().sprite = glowbord;
						fade.GetComponent<Fadeout>().startFade("ArcadePlay");
					}
				}
			}
		}
	}}
