using UnityEngine;

public class BulletManager
{
    /// <summary>
    /// d is the point of segment ab nearest to c, and t its place along ab, 0 at a and 1 at b.
    /// </summary>
    public static void ClosestPtPointSegment(Vector2 c, Vector2 a, Vector2 b, ref float t, ref Vector2 d)
    {
        Vector2 ab = b - a;
        t = Mathf.Clamp01(Vector2.Dot(c - a, ab) / Vector2.Dot(ab, ab));
        d = a + ab * t;
    }
}
