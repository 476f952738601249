using UnityEngine;

public class CurserGlow : MonoBehaviour
{
    [SerializeField]
    private GameObject camobj;
    Camera cam;

    private void Start()
    {
        // Removes the object as soon as it starts, so Update never runs and cam is never assigned.
        Destroy(this.gameObject);
    }

    void Update()
    {
        this.transform.position = new Vector3(cam.ScreenToWorldPoint(Input.mousePosition).x, cam.ScreenToWorldPoint(Input.mousePosition).y, 0);
    }
}
