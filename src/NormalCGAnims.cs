/*
 * Plays a two-clip cutscene on a legacy Animation. Start applies speed and wrap mode. LateUpdate
 * cross-fades CG1 while PlayID is 1, moves to CG2 once CG1's normalized time passes 1, and
 * destroys the object when CG2 does the same.
 */
using UnityEngine;

public class NormalCGAnims : MonoBehaviour
{
    [System.Serializable]
    public class CGAnims2
    {
        public AnimationClip CG1;
        public animValue CG1Value;

        public AnimationClip CG2;
        public animValue CG2Value;
    }

    public CGAnims2 CGAnim;

    public int PlayID;

    private Animation Self;
    void Start()
    {
        Self = animation;
        AnimSet();
    }

    private void AnimSet()
    {
        if (CGAnim.CG1)
        {
            Self[CGAnim.CG1.name].speed = CGAnim.CG1Value.speed;
            Self[CGAnim.CG1.name].wrapMode = CGAnim.CG1Value.wrapMode;
        }
        if (CGAnim.CG2)
        {
            Self[CGAnim.CG2.name].speed = CGAnim.CG2Value.speed;
            Self[CGAnim.CG2.name].wrapMode = CGAnim.CG2Value.wrapMode;
        }
    }

    private void LateUpdate()
    {
        if (PlayID == 1 && CGAnim.CG1)
        {
            Self.CrossFade(CGAnim.CG1.name, 0.4f);
            if (Self[CGAnim.CG1.name].normalizedTime > 1)
                PlayID = 2;
        }
        // Checked in the same frame as the switch above, so CG2 starts fading in on the frame CG1
        // ends.
        if (PlayID == 2 && CGAnim.CG2)
        {
            Self.CrossFade(CGAnim.CG2.name, 0.2f);
            if(Self[CGAnim.CG2.name].normalizedTime > 1)
            Destroy(gameObject);
        }
    }
}
