/*
 * Provides static touch-input queries shared by the scene scripts. The hit tests convert each
 * touch's screen position to world space through Camera.main and check it against the object's
 * Collider2D, returning true on the first touch that matches. The static fading flag turns off the
 * hit tests and getHitGlob while it is set, but it does not affect getPos or getHitDouble.
 */
using UnityEngine;

public class Inp : MonoBehaviour
{
    /// <summary>
    /// Shared by all callers. While it is true, every hit query returns false, so taps made during
    /// a fade are ignored.
    /// </summary>
    public static bool fading = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static bool getHit(GameObject obj)
    {

        // An object without a Collider2D never reports a hit.
        Collider2D objCollider = obj.GetComponent<Collider2D>();

        if (objCollider != null)
        {
            if (!fading)
            {

                foreach (Touch touch in Input.touches)
                {
                    if (objCollider.OverlapPoint(Camera.main.ScreenToWorldPoint(touch.position)))
                    {
                        return true;
                    }
                }

            }
        }

        return false;

    }

    /// <summary>
    /// Matches only touches in their Began phase, so it is true for just the frame in which a
    /// finger lands on the object.
    /// </summary>
    public static bool getHitDown(GameObject obj)
    {

        Collider2D objCollider = obj.GetComponent<Collider2D>();

        if (objCollider != null)
        {
            if (!fading)
            {

                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                        if (objCollider.OverlapPoint(Camera.main.ScreenToWorldPoint(touch.position)))
                        {
                            return true;
                        }
                }

            }
        }

        return false;


    }
    /// <summary>
    /// Matches only touches in their Ended phase over the object. A finger lifted elsewhere is
    /// never reported.
    /// </summary>
    public static bool getHitUp(GameObject obj)
    {

        Collider2D objCollider = obj.GetComponent<Collider2D>();

        if (objCollider != null)
        {
            if (!fading)
            {

                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Ended)
                        if (objCollider.OverlapPoint(Camera.main.ScreenToWorldPoint(touch.position)))
                        {
                            return true;
                        }
                }

            }
        }

        return false;

    }

    public static bool getHitGlob()
    {

        if (Input.touchCount > 0 && !fading)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first touch's screen position in pixels, not world units, or zero when there is
    /// no touch.
    /// </summary>
    public static Vector3 getPos()
    {

        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).position;
        }

        return new Vector3(0, 0, 0);

    }

    public static bool getHitDouble()
    {

        if (Input.touchCount >= 2)
        {
            return true;
        }

        return false;
    }


}
