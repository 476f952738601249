/*
 * A pack button: on start it glows when every level of its pack is marked done. A tap sets the
 * static selected pack, plays a sound, lights this button and its border, and fades to the
 * Selection scene.
 */
using UnityEngine;

namespace Soomla.Store.Alc {
	public class PackSelect : MonoBehaviour {
		
		// Use this for initialization
		
		
		[SerializeField]
		private AudioClip ting;
		[SerializeField]
		private GameObject fade;
		[SerializeField]
		private GameObject border;
		[SerializeField]
		private Sprite glow;
		[SerializeField]
		private Sprite glowbord;
		[SerializeField]
		private int packNo;
		float prespos;
		public bool pressable = true;


		void Start () {
			checkDone();
		}
		
		// Update is called once per frame
		void Update () {
			if(Inp.getHitDown(gameObject)) {
				prespos = Input.mousePosition.y;
			}
			if(Inp.getHitUp(gameObject)) {
				if(Mathf.Abs(prespos-Input.mousePosition.y) < 1.0f) {
					// Taps in the bottom fifth are ignored, e.g. y of 100 on a 1000-pixel screen
					// gives 0.1.
					if (Input.mousePosition.y/Screen.height > 0.2f) {
						StoreCont.packSelected = packNo; //pack nr
						this.GetComponent<AudioSource>().PlayOneShot(ting);
						this.GetComponent<SpriteRenderer>().sprite = glow;
						border.GetComponent<SpriteRenderer>().sprite = glowbord;
						fade.GetComponent<Fadeout>().startFade("Selection");
					}
				}
			}
		}

		void checkDone() {
			// packNo is 1-based for the pack array index but is used as-is in the completion keys.
			int cnt = LevelData.packar[packNo-1].levels.Count;
			Debug.Log("pack " + packNo + " has " + cnt);
			int donecnt = 0;
			for (int i=0;i<cnt;i++){
				if (SaveLoad.savedGame.getDone(packNo,i)) {
					donecnt++;
				}
			}
			// A pack with zero levels also counts as all done, since 0 equals 0.
			if(donecnt==cnt){
				this.GetComponent<SpriteRenderer>().sprite = glow;
			}

		}
	}}
