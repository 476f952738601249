/*
 * Keeps a three-slot queue of pending sign kinds, fills it on a timer and lets the player pull
 * signs out of it into play. A coroutine started in Start calls drawS at a shrinking interval.
 * drawS writes a random kind into the first empty slot, or calls Lost when all three slots are
 * taken. Each frame Update lays the queue out for portrait or landscape; on a tap it spawns a sign
 * from slot 0 and shifts the rest forward, while returnSigil pushes a sign back in at the front.
 * The queue and spawn count are restored from and cleared through SaveLoad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcadeSigilSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject signPrefab;

    [SerializeField]
    private GameObject drawer;

    [SerializeField]
    private Sprite[] pics = new Sprite[7];
    [SerializeField]
    private GameObject[] sigloc = new GameObject[3];
    [SerializeField]
    private SpriteRenderer[] sigpic = new SpriteRenderer[3];
    /// <summary>
    /// Slot values are 0-based indexes into pics and col, with -1 marking an empty slot; slot 0 is
    /// the next sign handed out.
    /// </summary>
    public int[] tempsign = new int[3];
    Camera cam;

    Color[] col = new Color[7];
   
    /// <summary>
    /// Mixed by perSig at start.
    /// </summary>
    int[] sigper = { 1, 2, 3, 4, 5, 6, 7 };

    public int count;
    float asp;
    bool playing;
    
    /// <summary>
    /// Fills the first empty slot with a random kind whose range widens as more entries of
    /// DrawerArc.totdrew are true, and ends the game when no slot is free.
    /// </summary>
    public void drawS()
    {
        
        int drawn=0;
        int r = -1;
        foreach (bool item in drawer.GetComponent<DrawerArc>().totdrew)
        {
            if (item)
            {
                drawn++;
            }
        }
        // The factor is drawn - 2 held between 1 and 6.99. Up to three true entries give kind 0 in
        // nearly every case, five give a factor of 3 and mostly kinds 0 to 2, and nine or more
        // allow all seven kinds.
        int i = Mathf.FloorToInt(Random.value * Mathf.Min(Mathf.Max(drawn - 2, 1), 6.99f));
        if (tempsign[0] == -1)
        {
            r = 0;
        }
        else if (tempsign[1] == -1)
        {
            r = 1;
        }
        else if (tempsign[2] == -1)
        {
            r = 2;
        }
        else
        {
            //end game
            //trigger function in drawer
            Lost();
        }
        // r stays -1 after Lost, so nothing is written into the slots Lost has just cleared.
        if (r >= 0)
        {
            tempsign[r] = i;
            sigpic[r].sprite = pics[i];
            sigpic[r].color = col[i];
        }
    }
    void Start()
    {
        cam = Camera.main;
        asp = cam.aspect;

        perSig();

        // Portrait puts the queue below centre. Landscape moves it to the right edge, turns the
        // row 90 degrees and turns each slot back by -90 so its picture stays upright. Scale
        // follows orthographicSize / 5, multiplied by the aspect in landscape.
        if (asp < 1)
        {
            this.transform.localPosition = new Vector3(0, -cam.orthographicSize * 0.7f, 9);
            this.transform.localScale = new Vector3(cam.orthographicSize / 5, cam.orthographicSize / 5, 1);
            this.transform.eulerAngles = new Vector3(0, 0, 0);
            sigloc[0].transform.localEulerAngles = new Vector3(0f, 0, 0);
            sigloc[1].transform.localEulerAngles = new Vector3(0f, 0, 0);
            sigloc[2].transform.localEulerAngles = new Vector3(0f, 0, 0);
        }
        else
        {
            this.transform.localPosition = new Vector3(cam.orthographicSize * asp * 0.7f, 0, 9);
            this.transform.localScale = new Vector3(cam.orthographicSize / 5 * asp, cam.orthographicSize / 5 * asp, 1);
            this.transform.eulerAngles = new Vector3(0, 0, 90);
            sigloc[0].transform.localEulerAngles = new Vector3(0f, 0, -90);
            sigloc[1].transform.localEulerAngles = new Vector3(0f, 0, -90);
            sigloc[2].transform.localEulerAngles = new Vector3(0f, 0, -90);
        }
        col[0] = new Color32(255, 67, 197, 255);
        col[1] = new Color32(124, 233, 254, 255);
        col[2] = new Color32(254, 255, 153, 255);
        col[3] = new Color32(204, 255, 153, 255);
        col[4] = new Color32(252, 170, 234, 255);
        col[5] = new Color32(255, 204, 151, 255);
        col[6] = new Color32(186, 128, 253, 255);
        // The renderers are taken from the slot objects here, before drawS below writes sprites
        // into them.
        sigpic[0] = sigloc[0].GetComponent<SpriteRenderer>();
        sigpic[1] = sigloc[1].GetComponent<SpriteRenderer>();
        sigpic[2] = sigloc[2].GetComponent<SpriteRenderer>();

        // A saved run for the selected pack restores the spawn count and the queue; otherwise the
        // queue starts empty and one sign is drawn at once.
        if (SaveLoad.savedSignsArc.checkState(StoreCont.packSelected))
        {
            count = SaveLoad.savedSignsArc.spawncount;
            tempsign = SaveLoad.savedSignsArc.reserve;
        }
        else
        {
            count = 0;
            tempsign[0] = -1;
            tempsign[1] = -1;
            tempsign[2] = -1;
            drawS();
        }

        // Syncs all three renderers with the queue and clears empty slots, because a restored
        // queue has not been drawn yet.
        for (int i = 0; i < 3; i++)
        {
            if (tempsign[i] >= 0)
            {
                sigpic[i].sprite = pics[tempsign[i]];
                sigpic[i].color = col[tempsign[i]];
            }
            else
            {
                sigpic[i].sprite = null;
            }
        }
        playing = true;
        StartCoroutine(spawnSigils());

    }

    void Update()
    {
        asp = cam.aspect;
        if (asp < 1)
        {
            this.transform.localPosition = new Vector3(0, -cam.orthographicSize * 0.7f, 6);
            this.transform.localScale = new Vector3(cam.orthographicSize / 5, cam.orthographicSize / 5, 1);
            this.transform.eulerAngles = new Vector3(0, 0, 0);
            sigloc[0].transform.localEulerAngles = new Vector3(0f, 0, 0);
            sigloc[1].transform.localEulerAngles = new Vector3(0f, 0, 0);
            sigloc[2].transform.localEulerAngles = new Vector3(0f, 0, 0);
        }
        else
        {
            this.transform.localPosition = new Vector3(cam.orthographicSize * asp * 0.7f, 0, 6);
            this.transform.localScale = new Vector3(cam.orthographicSize / 5 * asp, cam.orthographicSize / 5 * asp, 1);
            this.transform.eulerAngles = new Vector3(0, 0, 90);
            sigloc[0].transform.localEulerAngles = new Vector3(0f, 0, -90);
            sigloc[1].transform.localEulerAngles = new Vector3(0f, 0, -90);
            sigloc[2].transform.localEulerAngles = new Vector3(0f, 0, -90);
        }
        // A tap on this object acts only when slot 0 holds a sign.
        if (Inp.getHitDown(this.gameObject) && tempsign[0] >= 0)
        {
            // The sign number passed on is 1-based (kind + 1); returnSigil subtracts 1 to get the
            // kind back.
            Sign tempgost = new Sign(0f, 0f, col[tempsign[0]], tempsign[0] + 1);
            // Spawns at the pointer's world position with z set to -2.
            Vector3 glob = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, -2.0f);

            tempgost.SetObj(Instantiate(signPrefab, glob, Quaternion.identity));
            tempgost.inst.GetComponent<ArcSignInst>().spawner = this.gameObject;
            tempgost.inst.GetComponent<ArcSignInst>().changeSign(tempgost.color, tempgost.sig);
            tempgost.inst.GetComponent<ArcSignInst>().tapDownGlob();
            drawer.GetComponent<DrawerArc>().signs.Add(tempgost.inst);

            // Moves slots 1 and 2 forward and leaves slot 2 empty for the next drawS.
            tempsign[0] = tempsign[1];
            sigpic[0].sprite = sigpic[1].sprite;
            sigpic[0].color = sigpic[1].color;
            tempsign[1] = tempsign[2];
            sigpic[1].sprite = sigpic[2].sprite;
            sigpic[1].color = sigpic[2].color;
            tempsign[2] = -1;
            sigpic[2].sprite = null;
        }
    }

    /// <summary>
    /// Puts a sign back at the front of the queue and moves the others back one slot, so whatever
    /// was in slot 2 is overwritten.
    /// </summary>
    public void returnSigil(GameObject sig)
    {
        tempsign[2] = tempsign[1];
        sigpic[2].sprite = sigpic[1].sprite;
        sigpic[2].color = sigpic[1].color;
        tempsign[1] = tempsign[0];
        sigpic[1].sprite = sigpic[0].sprite;
        sigpic[1].color = sigpic[0].color;
        tempsign[0] = sig.GetComponent<ArcSignInst>().sigs[0] - 1;
        sigpic[0].color = col[tempsign[0]];
        sigpic[0].sprite = pics[tempsign[0]];
    }
    IEnumerator spawnSigils()
    {
        while (playing && this.gameObject!=null)
        {
            // Waits 2 + 3 / (0.05 * count + 1) seconds: 5 s at count 0 and 3.5 s at count 20,
            // nearing 2 s as count grows.
            yield return new WaitForSeconds(2.0f + 3 * (1 / (count * 0.05f + 1)));
            drawS();
            // count still rises after drawS has called Lost; the loop then stops because playing
            // is false.
            count++;
        }
    }

    /// <summary>
    /// Stops the spawn loop, tells DrawerArc the run has ended, empties the queue, and clears and
    /// writes the saved arcade state.
    /// </summary>
    void Lost()
    {
        playing = false;
        drawer.GetComponent<DrawerArc>().setEnd();
        sigpic[0].sprite = null;
        sigpic[1].sprite = null;
        sigpic[2].sprite = null;
        tempsign[0] = -1;
        tempsign[1] = -1;
        tempsign[2] = -1;
        SaveLoad.savedSignsArc.clear();
        SaveLoad.SaveArc();
    }

    /// <summary>
    /// Mixes sigper with ten random swaps of positions 0 to 6; swapping a position with itself
    /// changes nothing.
    /// </summary>
    void perSig()
    {
        for (int i = 0; i < 10; i++)
        {
            int r1 = Mathf.FloorToInt(Random.value * 6.99f);
            int r2 = Mathf.FloorToInt(Random.value * 6.99f);
            int temp = sigper[r1];
            sigper[r1] = sigper[r2];
            sigper[r2] = temp;
        }
    }
}
