using UnityEngine;

/// <summary>
/// A spark cone's edge against the surface it flies from: buried when it points into the surface.
/// </summary>
public class HibanaBuriedItem
{
    private float angle;

    /// <summary>
    /// point and the flag are not read.
    /// </summary>
    public HibanaBuriedItem(Vector2 normal, Vector2 edge, Vector2 point, bool flag)
    {
        angle = Vector2.Angle(normal, edge);
    }

    /// <summary>
    /// The edge is more than 90 degrees from the surface normal.
    /// </summary>
    public bool IsBuried()
    {
        return angle > 90f;
    }

    /// <summary>
    /// By how many degrees the edge points into the surface.
    /// </summary>
    public float GetBuriedAngle()
    {
        return angle - 90f;
    }
}
