using UnityEngine;

public class Exit : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Quits as soon as the object exists. Calling it again in Update covers platforms where
        // Quit takes effect late.
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {
        Application.Quit();
    }

}
