using UnityEngine;

/// <summary>
/// A point against a laser: the laser's rect starts at its position and runs along its rotation,
/// rect width long and rect height wide, times lossyScale.
/// </summary>
public class LaserCalcItem
{
    private Vector2 from;
    private Vector2 direction;
    private Vector2 nearPoint = Vector2.zero;
    private float halfWidth;
    private float place;

    public LaserCalcItem(Vector2 from, RectTransform laser)
    {
        this.from = from;
        direction = (laser.rotation * Vector3.right).normalized;
        Vector2 size = new Vector2(laser.rect.width, laser.rect.height) * laser.lossyScale;
        halfWidth = size.y / 2;
        Vector2 start = laser.position;
        Vector2 end = start + direction * size.x;
        BulletManager.ClosestPtPointSegment(from, start, end, ref place, ref nearPoint);
    }

    public Vector2 GetDirection()
    {
        return direction;
    }

    /// <summary>
    /// The point of the laser's centre line nearest to from.
    /// </summary>
    public Vector2 GetNearPoint()
    {
        return nearPoint;
    }

    public float GetDistance()
    {
        return Vector2.Distance(from, nearPoint);
    }

    /// <summary>
    /// from's foot on the centre line falls between the laser's ends.
    /// </summary>
    public bool IsInsideLaserLine()
    {
        return place > 0f && place < 1f;
    }

    /// <summary>
    /// from lies within the beam.
    /// </summary>
    public bool IsInsideLaser()
    {
        return IsInsideLaserLine() && GetDistance() <= halfWidth;
    }
}
