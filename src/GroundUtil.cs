using UnityEngine;

/// <summary>
/// Track quads on the XZ plane: a segment a->b, halfW to each side, closed at each end by an edge. A Transform end uses
/// that node's right axis as its edge, a plain point the square of the segment, and the 3-point form closes at b along
/// the bisector of a->b and b->c so consecutive quads meet.
/// </summary>
public static class GroundUtil
{
    public static bool IsPointInQuad(Vector3 p, Transform a, Transform b, float halfW)
    {
        return InQuad(p, a.position, a.right, b.position, b.right, halfW);
    }

    public static bool IsPointInQuad(Vector3 p, Vector3 a, Transform b, float halfW)
    {
        return InQuad(p, a, Square(b.position - a), b.position, b.right, halfW);
    }

    public static bool IsPointInQuad(Vector3 p, Vector3 a, Vector3 b, Vector3 c, float halfW)
    {
        return InQuad(p, a, Square(b - a), b, Miter(a, b, c), halfW);
    }

    public static void DrawQuad(Transform a, Transform b, float halfW)
    {
        Draw(a.position, a.right, b.position, b.right, halfW);
    }

    public static void DrawQuad(Transform a, Vector3 b, float halfW)
    {
        Draw(a.position, a.right, b, Square(b - a.position), halfW);
    }

    public static void DrawQuad(Vector3 a, Transform b, float halfW)
    {
        Draw(a, Square(b.position - a), b.position, b.right, halfW);
    }

    public static void DrawQuad(Vector3 a, Vector3 b, Vector3 c, float halfW)
    {
        Draw(a, Square(b - a), b, Miter(a, b, c), halfW);
    }

    static Vector3 Flat(Vector3 v)
    {
        return new Vector3(v.x, 0, v.z);
    }

    // The edge direction square to a segment direction d.
    static Vector3 Square(Vector3 d)
    {
        return new Vector3(d.z, 0, -d.x).normalized;
    }

    static Vector3 Miter(Vector3 a, Vector3 b, Vector3 c)
    {
        return Square(Flat(b - a).normalized + Flat(c - b).normalized);
    }

    // Which side of the edge through the origin along e the offset v lies on.
    static float Side(Vector3 e, Vector3 v)
    {
        return e.x * v.z - e.z * v.x;
    }

    static bool InQuad(Vector3 p, Vector3 a, Vector3 ea, Vector3 b, Vector3 eb, float halfW)
    {
        Vector3 ab = Flat(b - a);
        Vector3 ap = Flat(p - a);
        if (Mathf.Abs(Side(ab.normalized, ap)) > halfW)
            return false;
        return Side(ea, ap) * Side(ea, ab) >= 0 && Side(eb, Flat(p - b)) * Side(eb, -ab) >= 0;
    }

    static void Draw(Vector3 a, Vector3 ea, Vector3 b, Vector3 eb, float halfW)
    {
        Vector3 a1 = a - Flat(ea).normalized * halfW, a2 = a + Flat(ea).normalized * halfW;
        Vector3 b1 = b - Flat(eb).normalized * halfW, b2 = b + Flat(eb).normalized * halfW;
        Debug.DrawLine(a1, a2, Color.green);
        Debug.DrawLine(b1, b2, Color.green);
        Debug.DrawLine(a1, b1, Color.green);
        Debug.DrawLine(a2, b2, Color.green);
    }
}
