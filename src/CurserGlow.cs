using UnityEngine;

public class CurserGlow : MonoBehaviour
{
    [SerializeField]
    private GameObject camobj;
    Camera cam;

    private void Start()
    {
        cam = camobj.GetComponent<Camera>();
        // Removes the object at the end of its first frame, so Update runs once.
        Destroy(this.gameObject);
    }

    void Update()
    {
        this.transform.position = new Vector3(cam.ScreenToWorldPoint(Input.mousePosition).x, cam.ScreenToWorldPoint(Input.mousePosition).y, 0);
    }
}
