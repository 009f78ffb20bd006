using UnityEngine;
using System.Collections;

public class Scroll : MonoBehaviour
{
    private Vector2 mouse;
    private float angleValue = 0.7f;
    private float length = 15;
    private bool touchActive;
    private int touchCount;
    private Touch touch;
    private float point;
    private Vector2 v;
    /// <summary>
    /// Returns 1 for left, -1 for right, -2 for down, 2 for up, or 0; only one swipe is reported
    /// per touch until all fingers lift.
    /// </summary>
    public int GetScrollResult()
    {
        touchCount = Input.touchCount;
        if (touchCount == 0)
        {
            // Lifting all fingers rearms detection and clears the start point.
            mouse = Vector2.zero;
            touchActive = true;
            return 0;
        }
        else
        {
            if (touchCount == 1 && touchActive)
            {
                touch = Input.GetTouch(0);
                // A zero start point means this frame records where the touch began.
                if (mouse != Vector2.zero)
                {
                    v = touch.position;
                    // Cosine of the angle between the drag and up; magnitudes under 0.7 count as
                    // horizontal.
                    point = Vector2.Dot(Vector3.up, (v - mouse).normalized);
                    if (point > -angleValue && point < angleValue)
                    {
                        // A drag has to cover at least length pixels before it counts.
                        if (mouse.x - v.x >= length)
                        {
                            touchActive = false;
                            return 1;
                        }
                        if (v.x - mouse.x >= length)
                        {
                            touchActive = false;
                            return -1;
                        }
                    }
                    else if (point <= -angleValue)
                    {
                        if (mouse.y - v.y >= length)
                        {
                            touchActive = false;
                            return -2;
                        }
                    }
                    else if (point > angleValue)
                    {
                        if (v.y - mouse.y >= length)
                        {
                            touchActive = false;
                            return 2;
                        }
                    }
                }
                else
                {
                    mouse = touch.position;
                }
            }
            return 0;
        }

    }
    IEnumerator doSlide()
    {
        touchActive = false;
        yield return new WaitForSeconds(.2f);
        mouse = touch.position;
        touchActive = true;
    }
}
