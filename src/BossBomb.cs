/*
 * Spawns an explosion prefab one unit above the bomb and destroys the bomb when any trigger
 * collider enters. An editor context-menu action builds the looping curve. Start caches the
 * transform that the trigger handler reads.
 */
using UnityEngine;

public class BossBomb : MonoBehaviour {
    private Transform Self;
    public AnimationCurve WaterClip;
    private bool HasHit;
    private int l;
    private Vector3 TempPos;
    public GameObject explosion;
    void Start()
    {
        // Cached so OnTriggerEnter can read the spawn position.
        this.Self = this.transform;
    }
    void Update()
    {
    }
    private Keyframe[] ks;
    [ContextMenu("GetCurve")]
    private void GetCurve()
    {
        ks = new Keyframe[5];

        for (int i = 0; i < ks.Length; i++)
        {
            // Keys at t = 0, 0.25, 0.5, 0.75, 1 with values 0, 0.5, 0, -0.5, 0.
            ks[i] = new Keyframe(i * 0.25f, Mathf.Sin(Mathf.PI * 0.5f * i) * 0.5f);
        }

        WaterClip = new AnimationCurve(ks);
        // PingPong on both ends makes the curve mirror back and forth outside 0..1 instead of
        // holding its end values.
        WaterClip.preWrapMode = WrapMode.PingPong;
        WaterClip.postWrapMode = WrapMode.PingPong;
        // Drops the middle zero key at t = 0.5.
        WaterClip.RemoveKey(2);
    }
    /// <summary>
    /// Any trigger collider sets it off.
    /// </summary>
    void OnTriggerEnter(Collider Player)
    {
        Instantiate(explosion, this.Self.position + Vector3.up * 1.0f, Quaternion.identity);
        Destroy(this.gameObject);
    }
}
