/*
 * Applies the speed and wrap mode from each animValue to an enemy's optional Swim and Eat clips at
 * Start. PlayAnims then cross-fades to Swim when PlayID is 1 or to Eat when it is 2.
 */
using UnityEngine;

public class EnemyAnimSc : MonoBehaviour
{
    [System.Serializable]
    public class enemyAnim
    {
        public AnimationClip Swim;
        public animValue SwimValue;

        public AnimationClip Eat;
        public animValue EatValue;
    }

    public enemyAnim EnemyAnim;

    public int PlayID;

    private Animation Self;
	void Start ()
    {
        Self = animation;
        AnimSet();
	}

    private void AnimSet()
    {
        if (EnemyAnim.Swim)
        {
            Self[EnemyAnim.Swim.name].speed = EnemyAnim.SwimValue.speed;
            Self[EnemyAnim.Swim.name].wrapMode = EnemyAnim.SwimValue.wrapMode;
        }
        if (EnemyAnim.Eat)
        {
            Self[EnemyAnim.Eat.name].speed = EnemyAnim.EatValue.speed;
            Self[EnemyAnim.Eat.name].wrapMode = EnemyAnim.EatValue.wrapMode;
        }
    }

    public void PlayAnims()
    {
        // Any other PlayID leaves the animation unchanged; PlayID must be set before PlayAnims is
        // called.
        if (PlayID == 1 && EnemyAnim.Swim)
            Self.CrossFade(EnemyAnim.Swim.name, 0.4f);
        if (PlayID == 2 && EnemyAnim.Eat)
            Self.CrossFade(EnemyAnim.Eat.name, 0.2f);
         
    }


}
