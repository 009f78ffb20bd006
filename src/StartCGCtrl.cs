/*
 * Plays the opening cutscene and then hands control to gameplay. StartCG launches PlayCG, which
 * hides the main camera, triggers the player's opening animation, waits out the clip, starts the
 * game and moves the cutscene camera under the follow rig. Update then eases that camera onto the
 * rig. Once it is close, Update restores the main camera, enables skills, shows the game UI and
 * destroys the cutscene camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartCGCtrl : MonoBehaviour {

    public Animation anim;
    public AnimationClip CGAnim;
    public Camera startCamera;
    private Camera mainCamera;
    public Animator palyerAnimator;
    private bool tweenCamera = false;
    private float upTime;

    // Use this for initialization
    void Start()
    {
       
    }

    public void StartCG() {
        StartCoroutine("PlayCG");
    }

    private IEnumerator PlayCG() {
        mainCamera = Camera.mainCamera;
        mainCamera.enabled = false;

        palyerAnimator = ShipsControl.instance.playerModelCtrl.GetComponent<Animator>();
        palyerAnimator.SetTrigger("IsOpenningShow");
        anim.Play(CGAnim.name);
        yield return new WaitForSeconds(anim[CGAnim.name].length);
       
        GameControl.instance.StartGame();
        // Reparenting keeps the world pose, so localPosition becomes the offset that Update
        // shrinks toward zero.
        startCamera.transform.parent = CameraFollow.Instance.transform;
        startCamera.backgroundColor = mainCamera.backgroundColor;
      
        Debug.LogWarning(startCamera.transform.position);
        tweenCamera = true;
    }
    
    
    void Update()
    {
        if (tweenCamera)
        {
            upTime += Time.deltaTime;
            startCamera.transform.localPosition = Vector3.Lerp(startCamera.transform.localPosition,Vector3.zero,Time.deltaTime * 3);
            startCamera.transform.localRotation = Quaternion.Lerp(startCamera.transform.localRotation,Quaternion.identity, Time.deltaTime * 3);
            startCamera.fov = Mathf.Lerp(startCamera.fov,50,Time.deltaTime * 5);

            // Ends within 0.1 units (squared 0.01) or after 5 seconds; each frame closes
            // deltaTime*3 of the gap, about 6% at 0.02s.
            if(startCamera.transform.localPosition.sqrMagnitude < 0.01f || upTime > 5)
            {
                tweenCamera = false;
                mainCamera.enabled = true;
                SkillManager.Instance.canUseSkill = true;
                GameControl.instance.ShowGameUI();
                Destroy(startCamera.gameObject);
            }
        }
    }

}
