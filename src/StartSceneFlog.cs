/*
 * Plays the jump clip, then switches to a looping idle clip once the jump clip's length has
 * passed. Disabling moves the child back to a fixed local offset.
 */
using UnityEngine;
using System.Collections;

public class StartSceneFlog : MonoBehaviour {
    public Animation ani;
    bool isJump = false;

    public Transform child;

    void Start()
    {
        StartCoroutine("playAnim");
        
        // Slerp clamps its third argument to 0–1, so a clip that lasts one second or more moves
        // the child straight to the origin.
        child.localPosition = Vector3.Slerp(child.localPosition, Vector3.zero, ani.animation["JumpFromWater"].length);
        
        if (child.localPosition == Vector3.zero)
        {
            isJump = true;
        }
    }

    void OnEnable()
    {
        isJump = false;
    }

    void OnDisable()
    {
        child.localPosition = new Vector3(1.831609f, -1.529627f, -1.661295f);
    }

    IEnumerator playAnim()
    {
        ani.Play("JumpFromWater");
        yield return new WaitForSeconds(ani.animation["JumpFromWater"].length);
        ani.Play("AwaitLocal");
        ani.wrapMode = WrapMode.Loop;
    }

    void Update()
    {
    }
}
