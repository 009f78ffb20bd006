/*
 * Each time it is enabled, waits two seconds, then activates the animation object and plays its
 * fly clip once.
 */
using UnityEngine;
using System.Collections;

public class StartSceneMonkey : MonoBehaviour {

    public Animation ani;

    void OnEnable()
    {
        StartCoroutine("playAnim");
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    IEnumerator playAnim()
    {
        yield return new WaitForSeconds(2.0f);
        ani.gameObject.SetActive(true);
        ani.Play("fly");
        ani.wrapMode = WrapMode.Once;
    }
}
