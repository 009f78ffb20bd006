using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
    public AnimationClip[] anims;

    /// <summary>
    /// p holds relative weights for anims at the same index, and the arrays must be the same
    /// length.
    /// </summary>
    public int[] p;

    private float upTime;
    private AnimationClip curAnim;
    private int totalP;
	// Use this for initialization
    void Start()
    {
        for (int i = 0; i < p.Length; i++)
        {
            totalP += p[i];
        }
        curAnim = anims[GetNextAnimId()];
        animation.Play(curAnim.name);
    }

	
	// Update is called once per frame
    void Update()
    {
        upTime += Time.deltaTime;
        if (upTime>animation[curAnim.name].length)
        {
            upTime = 0;
            curAnim = anims[GetNextAnimId()];
            animation.PlayQueued(curAnim.name);
        }
    }

    int GetNextAnimId()
    {
        // Picks a value in [0, totalP) in 1 percent steps. With weights {30, 70}, a roll of 0.5
        // gives 50, which falls in the second range.
        float randomValue = Random.Range(0,100) * 0.01f * totalP;
        float curValue = 0;
        for (int i = 0; i < p.Length; i++)
        {
            // The lower bound is inclusive, so a value on a boundary belongs to the range it opens.
            if (randomValue>=curValue && randomValue < curValue+p[i] )
            {
                return i;
            }
            curValue += p[i];
        }
        return 0;
    }
}
