/*
 * Classifies a single-finger swipe and should be polled once per frame. The first frame of a touch
 * records the start point. Later frames compare the movement with the vertical axis: after 15
 * pixels along the dominant axis it returns 1 (left), -1 (right), 2 (up) or -2 (down). Detection
 * then stays off until every finger lifts. Otherwise it returns 0.
 */
using UnityEngine;
using System.Collections;

public class Scroll : MonoBehaviour
{
    private Vector2 touchStart;
    /// <summary>
    /// A threshold on the cosine between the swipe and straight up. It splits horizontal from
    /// vertical at roughly 45 degrees.
    /// </summary>
    private float angleValue = 0.7f;
    private float length = 15;
    private bool touchActive;
    private int touchCount;
    private Touch touch;
    private float upDot;
    private Vector2 touchPos;
    public int GetScrollResult()
    {
        touchCount = Input.touchCount;
        if (touchCount == 0)
        {
            touchStart = Vector2.zero;
            touchActive = true;
            return 0;
        }
        else
        {
            if (touchCount == 1 && touchActive)
            {
                touch = Input.GetTouch(0);
                if (touchStart != Vector2.zero)
                {
                    touchPos = touch.position;
                    // Cosine of the swipe's angle from vertical. For example, a delta of (-20, 5)
                    // normalises to about (-0.97, 0.24), so the dot is about 0.24 and the swipe is
                    // horizontal; touchStart.x - touchPos.x is 20, which is at least 15, so the
                    // result is 1.
                    upDot = Vector2.Dot(Vector3.up, (touchPos - touchStart).normalized);
                    if (upDot > -angleValue && upDot < angleValue)
                    {
                        if (touchStart.x - touchPos.x >= length)
                        {
                            touchActive = false;
                            return 1;
                        }
                        if (touchPos.x - touchStart.x >= length)
                        {
                            touchActive = false;
                            return -1;
                        }
                    }
                    else if (upDot <= -angleValue)
                    {
                        if (touchStart.y - touchPos.y >= length)
                        {
                            touchActive = false;
                            return -2;
                        }
                    }
                    else if (upDot > angleValue)
                    {
                        if (touchPos.y - touchStart.y >= length)
                        {
                            touchActive = false;
                            return 2;
                        }
                    }
                }
                else
                {
                    touchStart = touch.position;
                }
            }
            return 0;
        }

    }
    /// <summary>
    /// Turns detection off for 0.2 seconds, then re-arms it with the last touch position as the new
    /// start.
    /// </summary>
    IEnumerator doSlide()
    {
        touchActive = false;
        yield return new WaitForSeconds(.2f);
        touchStart = touch.position;
        touchActive = true;
    }
}
