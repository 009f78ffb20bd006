/*
 * A floating box that spins and bobs while visible. Each frame it rotates about its forward axis
 * and moves vertically along WaterClip around the height Init stored. Any trigger contact records
 * a box, plays the box animation, adds 100 to the run score and deactivates it.
 */
using UnityEngine;


public class TresureBox : MonoBehaviour {

    Transform Self;
    Vector3 TempPos;
    public float Speed = 200;
    float SpeedTemp;
    public AnimationCurve WaterClip;
    float h;
    bool damping = false;
    bool startMagnet;
    bool canBeMagnet;

    Keyframe[] ks;

    public Vector3 startUpPos;

    void Awake()
    {
        Self = transform;
    }

    public void Init()
    {
        Self = transform;
        TempPos = Self.localPosition;
    }

    void Update()
    {

        Self.Rotate(Self.forward * Time.deltaTime * Speed, Space.World);
        // The curve time is offset by world x plus z, so boxes in different places bob out of
        // step.
        Self.localPosition = new Vector3(Self.localPosition.x, WaterClip.Evaluate(Time.time + (Self.position.z + Self.position.x)) * 0.3f + h + TempPos.y, Self.localPosition.z);
    }

    void OnBecameVisible()
    {
        this.enabled = true;
    }

    void OnBecameInvisible()
    {
        this.enabled = false;
    }

    [ContextMenu("GetCurve")]
    void GetCurve()
    {
        // Builds keys at 0, 0.25, 0.5, 0.75 and 1 s with values 0, 0.5, about 0, -0.5 and about 0,
        // sets ping-pong wrapping, then removes key 2.
        ks = new Keyframe[5];
        for (int i = 0; i < ks.Length; i++)
        {
            ks[i] = new Keyframe(i * 0.25f, Mathf.Sin(Mathf.PI / 2 * i) / 2);
        }
        WaterClip = new AnimationCurve(ks);
        WaterClip.preWrapMode = WrapMode.PingPong;
        WaterClip.postWrapMode = WrapMode.PingPong;
        WaterClip.RemoveKey(2);
    }

    void OnTriggerEnter(Collider player)
    {
        ItemDropMgr.AddBox();
        if (UIManager.instance != null) UIManager.instance.CallPanelFunction("GameRunPanel", "PlayBoxAni");

        gameObject.SetActiveRecursively(false);
        DynamicData.RunScore += 100;
    }
}
