/*
 * Drives a legacy Animation component from one integer, PlayAnimID, which the *_Anim methods and
 * EnemyAnim set. Clips are grouped into arrays, each owning an ID range that starts at its base:
 * CG at -10, Idles at 1, Other at 11, Beaten at 21 and Die at 31. Each frame, Update samples every
 * clip's normalized time and speed and records the playing clip in AnimID. It then cross-fades to
 * the clip PlayAnimID selects, and finally falls back to idle or destroys the object when flagged
 * clips finish. Start caches the Animation and applies wrap modes before Update uses them.
 */
using UnityEngine;

[RequireComponent (typeof(Animation))]
public class Animations : MonoBehaviour
{
    private Animation Self;

    /// <summary>
    /// A value inside a group's range plays that group's clip at PlayAnimID minus the base, e.g. 13
    /// plays Other[2]; the values -11, 0, 10, 20 and 30 stop all animation instead.
    /// </summary>
    public int PlayAnimID;

    public AnimClip[] CG;
    public AnimClip[] Idles;
    public AnimClip[] Other;
    public AnimClip[] Down;
    public AnimClip[] Beaten;
    public AnimClip[] Die;

    /// <summary>
    /// Rebuilt each frame as base plus index of the last clip, in check order, whose normalized
    /// time is above zero.
    /// </summary>
    public int AnimID;

    [System.Serializable]
    public class AnimClip
    {
        public string Name;
        public AnimationClip clip;
        public bool ifNor;
        /// <summary>
        /// Copied each frame from the clip's AnimationState.normalizedTime; a value above 1 means
        /// at least one full pass has played.
        /// </summary>
        public float norTime;
        public bool ifDestroy;
        public float speed = 1;
        public WrapMode wrapMode = WrapMode.Loop;
    } 

    public float IdleTime = 1;

    public float HealthyValue = 3;
    private float startHealthyValue;

    public playerStates PlayerState;
    public Healthy healthy;
    private bool hasDistroy;
	void Start ()
    {
        Self = animation;

        wrapModeSet(animation,CG);
        wrapModeSet(animation,Idles);
        wrapModeSet(animation,Other);
        wrapModeSet(animation,Beaten);
        wrapModeSet(animation,Die);

        startHealthyValue = HealthyValue;
	}
	
    void Update()
    {
        // Reset first so that a frame in which no clip has advanced leaves AnimID at 0.
        AnimID = 0;

        AnimIDSet(Self,CG,-10);
        AnimIDSet(Self,Idles,1);
        AnimIDSet(Self,Other,11);
        AnimIDSet(Self,Beaten,21);
        AnimIDSet(Self,Die,31);

        PlayAnimSet(PlayAnimID, Self, CG, -10, 0.4f, -11);
        PlayAnimSet(PlayAnimID, Self, Idles, 1, 0.4f, 0);
        PlayAnimSet(PlayAnimID, Self, Other, 11, 0.2f, 10);
        PlayAnimSet(PlayAnimID, Self, Beaten, 21, 0.1f, 20);
        PlayAnimSet(PlayAnimID, Self, Die, 31, 0.1f, 30);

        // Once the first idle has run past IdleTime passes, the second idle (ID 2) takes over;
        // this needs at least two idles.
        if (Idles.Length > 1)
        {
            if (Idles[0].norTime > IdleTime && PlayAnimID == 1)
                PlayAnimID = 2;
        }
        EnemyAnim();
    }


    private void wrapModeSet(Animation self,AnimClip[] animClip)
    {
        for (int i = 0; i < animClip.Length; i++)
            self[animClip[i].clip.name].wrapMode = animClip[i].wrapMode;
    }

    private void AnimIDSet(Animation self,AnimClip[] animClip, int ID)
    {
        for (int i = 0; i < animClip.Length; i++)
        {
            animClip[i].norTime = self[animClip[i].clip.name].normalizedTime;
            if (self[animClip[i].clip.name].speed != animClip[i].speed) self[animClip[i].clip.name].speed = animClip[i].speed;
            if (animClip[i].norTime > 0) AnimID = i + ID;
            // A clip marked ifNor returns to the first idle once it has played through once.
            if (animClip[i].ifNor && animClip[i].norTime > 1) PlayAnimID = 1;
            if (animClip[i].ifDestroy && animClip[i].norTime > 1) Destroy(transform.gameObject);
        }
    }

    private void PlayAnimSet(int PlayID, Animation self, AnimClip[] animClip, int ID, float Blend, int StopID)
    {
        // Example: Other of length 3 with base 11 accepts PlayID 11 to 13 as Other[0] to Other[2];
        // 14 lies outside and is ignored by this group.
        if (PlayID < (animClip.Length + ID) && PlayID >= ID)
            self.CrossFade(animClip[PlayID - ID].clip.name, Blend);
        if (PlayID == StopID)
            self.Stop();
    }

    void Jump_Anim(string nameTag)
    {
        PlayAnimID = 11;
        Debug.Log(nameTag);
    }

    void Down_Anim(string nameTag)
    {
        PlayAnimID = 12;
        Debug.Log(nameTag);
    }

    void HasHit_Anim(string nameTag,int healthyValue)
    {
        // The stored value is the incoming one minus 0, 1 or 2 for Player_01, _02 or _03, e.g.
        // healthyValue 2 on Player_03 gives 0, which picks Die (31) over Beaten (21).
        if (PlayerState == playerStates.Player_01) HealthyValue = healthyValue;
        if (PlayerState == playerStates.Player_02) HealthyValue = healthyValue - 1;
        if (PlayerState == playerStates.Player_03) HealthyValue = healthyValue - 2;
        if (HealthyValue > 0) PlayAnimID = 21;
        else PlayAnimID = 31;
        Debug.Log(nameTag);
    }
    void Die_Anim(string nameTag)
    {
        PlayAnimID = 31;
        Debug.Log(nameTag);
    }
    void GetGlod_Anim(string nameTag)
    {
        PlayAnimID = 13;
        Debug.Log(nameTag);
    }

    void EnemyAnim()
    {
        // When the linked Healthy reaches exactly zero, Other[1] (ID 12) is held. Once it is 20%
        // through, the Healthy's object is deactivated; hasDistroy keeps this to a single time.
        if (healthy && healthy.HealthyValue == 0)
        {
            PlayAnimID = 12;
            if(!hasDistroy && Other[1].norTime > 0.2f)
            {
                healthy.gameObject.SetActiveRecursively(false);
                hasDistroy = true;
            }
        }
    }

    private void Resurrection_Anim(string nameTag)
    {
        // Restores the value captured in Start and returns to the first idle.
        HealthyValue = startHealthyValue;
        PlayAnimID = 1;
    }
}
