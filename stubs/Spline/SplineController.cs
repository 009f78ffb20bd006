// Stand-in for the third-party spline controller: a Catmull-Rom curve through its node transforms, nodes evenly spaced in time over Duration.
using UnityEngine;

public class SplineController : MonoBehaviour
{
    public GameObject SplineRoot;
    public float Duration = 10f;
    public eOrientationMode OrientationMode = eOrientationMode.NODE;
    public eWrapMode WrapMode = eWrapMode.ONCE;
    public eEndPointsMode EndPointsMode = eEndPointsMode.AUTO;
    public Transform[] mTransforms = new Transform[0];

    // Rebuilds the node list from SplineRoot's children (else keeps mTransforms as set); positions are read live.
    public void Setup(bool runtime)
    {
        if (SplineRoot == null) return;
        Transform root = SplineRoot.transform;
        mTransforms = new Transform[root.childCount];
        for (int i = 0; i < mTransforms.Length; i++) mTransforms[i] = root.GetChild(i);
    }

    public Vector3 getPointAtTime(float t)
    {
        int n = mTransforms.Length;
        if (n == 0) return transform.position;
        if (n == 1) return mTransforms[0].position;
        int i = Segment(t, out float u);
        Vector3 p0 = Node(i - 1), p1 = Node(i), p2 = Node(i + 1), p3 = Node(i + 2);
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    public Quaternion GetQuaternionAtTime(float t)
    {
        int n = mTransforms.Length;
        if (n == 0) return transform.rotation;
        if (n == 1) return mTransforms[0].rotation;
        int i = Segment(t, out float u);
        if (OrientationMode == eOrientationMode.TANGENT)
        {
            Vector3 p0 = Node(i - 1), p1 = Node(i), p2 = Node(i + 1), p3 = Node(i + 2);
            Vector3 d = 0.5f * ((p2 - p0) + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (2f * u) + (3f * p1 - p0 - 3f * p2 + p3) * (3f * u * u));
            if (d.sqrMagnitude > 1e-8f) return Quaternion.LookRotation(d);
        }
        return Quaternion.Slerp(NodeT(i).rotation, NodeT(i + 1).rotation, u);
    }

    // First node on the curve, and the number of timed segments: AUTOCLOSED loops back to node 0, EXPLICIT uses the end nodes as handles only.
    int First { get { return EndPointsMode == eEndPointsMode.EXPLICIT && mTransforms.Length > 3 ? 1 : 0; } }
    int Segments { get { int n = mTransforms.Length; return EndPointsMode == eEndPointsMode.AUTOCLOSED ? n : n - 1 - 2 * First; } }

    int Segment(float t, out float u)
    {
        float d = Duration > 0f ? Duration : 1f;
        t = WrapMode == eWrapMode.LOOP ? Mathf.Repeat(t, d) : Mathf.Clamp(t, 0f, d);
        float s = t / d * Segments;
        int i = Mathf.Min((int)s, Segments - 1);
        u = s - i;
        return First + i;
    }

    Transform NodeT(int i)
    {
        int n = mTransforms.Length;
        return mTransforms[EndPointsMode == eEndPointsMode.AUTOCLOSED ? ((i % n) + n) % n : Mathf.Clamp(i, 0, n - 1)];
    }

    // Outside an open curve the missing neighbour is mirrored, so the end tangents follow the end segments.
    Vector3 Node(int i)
    {
        int n = mTransforms.Length;
        if (EndPointsMode != eEndPointsMode.AUTOCLOSED)
        {
            if (i < 0) return 2f * mTransforms[0].position - mTransforms[1].position;
            if (i >= n) return 2f * mTransforms[n - 1].position - mTransforms[n - 2].position;
        }
        return NodeT(i).position;
    }
}
