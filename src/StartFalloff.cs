/*
 * When something enters the trigger, the rowing boat is told to start or stop falloff. On start,
 * time slows in about 20 steps of 0.025, pauses 0.3 s, then speeds up in about 50 steps of 0.05.
 * Otherwise time scale and the camera speed effect are reset.
 */
using UnityEngine;
using System.Collections;

public class StartFalloff : MonoBehaviour {

    public bool isFalloff = true;
    public float speed = 1.2f;
    private float upTime;

    private void OnTriggerEnter(Collider other) {
        GameControl.instance.rowingBoatControl.StartFalloff(isFalloff, speed);
        if (isFalloff) {
            StartCoroutine("SlowTime");
        } else {
            Time.timeScale = 1.0f;
            CameraFollowSc.self.StopSpeedEffect();
        }
    }

    IEnumerator SlowTime() {
        upTime = 0;
        while (upTime < 1.0f) {
            upTime += 0.05f;
            Time.timeScale -= 0.025f;
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.3f);
        upTime = 0;
        while (upTime < 1.0f) {
            upTime += 0.02f;
            Time.timeScale += 0.05f;
            yield return new WaitForSeconds(0.015f);
        }
    }
}
