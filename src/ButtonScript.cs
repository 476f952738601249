/*
 * Starts a sound, swaps to the glow sprite and fades to gotoScene as soon as a touch begins on
 * this object, without waiting for release.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour
{
    [SerializeField]
    private AudioClip ting;
    [SerializeField]
    private GameObject fade;
    [SerializeField]
    private Sprite glow;
    [SerializeField]
    private string gotoScene = "Menu";
    public bool pressable = true;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Other code can clear the public pressable flag to disable the button without removing
        // it.
        if (Inp.getHitDown(gameObject) && pressable)
        {
            GetComponent<AudioSource>().PlayOneShot(ting);
            GetComponent<SpriteRenderer>().sprite = glow;
            fade.GetComponent<Fadeout>().startFade(gotoScene);
        }
    }

}
