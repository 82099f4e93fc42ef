/*
 * Tests the spark particles that the mirror and laser scenes emit as the pointer moves, along with
 * the geometry helpers behind them and a text box that can grow to fit its text. Each test builds
 * a scene, moves the pointer with Hold, and then checks the particle systems or returned values.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class SparkTests : World
{
    /// <summary>
    /// Vector3 arguments lose their z here, so only x and y are compared, within 0.001.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual) => Assert.True(Vector2.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

    static void Hold(float x, float y)
    {
        Host.Pointer(new Vector3(x, y), true);
        // One step lets the scene react to the pointer before anything is asserted.
        Host.Step();
    }

    // The mirror's long edges lie at y = 5 and y = -5, from x = 0 to 100.
    [Fact]
    public void MirrorSparksFlyFromTheNearestEdgeOnlyBesideAndNearTheMirror()
    {
        var test = Scenes.Mirror();
        Hold(50, 12);
        Assert.Equal(new Vector3(50, 12, 90), test.pc.transform.position);
        var spark = test.particles[1];
        Assert.True(spark.isPlaying);
        Near(new Vector2(50, 5), spark.transform.position);
        Near(new Vector2(0.7f, 0.3f).normalized, spark.transform.rotation * Vector3.right);
        Hold(50, -12);
        Near(new Vector2(50, -5), spark.transform.position);
        // At x = 130 the pointer is past the mirror's end at 100, so no spark plays.
        Hold(130, 2);
        Assert.False(spark.isPlaying);
        Hold(50, 12);
        // At y = 30 the pointer is 25 units from the nearest edge, too far for a spark.
        Hold(50, 30);
        Assert.False(spark.isPlaying);
        // Resizing the mirror's first child changes its extent, so (10, 8) now counts as beside
        // and near it.
        test.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(20, 10);
        Hold(10, 8);
        Assert.True(spark.isPlaying);

        Object.Destroy(test.gameObject);
        Host.Step();
        // A step after the scene is destroyed, a particle system still exists; after a further
        // second of running, none is left.
        Assert.NotNull(Object.FindObjectOfType<ParticleSystem>());
        Host.Run(1f);
        Assert.Null(Object.FindObjectOfType<ParticleSystem>());
    }

    [Fact]
    public void LineCircleIntersectionFindsTwoOneOrNoHits()
    {
        var test = new GameObject("Test").AddComponent<TestSc>();
        Assert.Equal(new[] { new Vector3(-1, 0), new Vector3(1, 0) }, test.LineCircleIntersection(Vector3.zero, 1, new Vector3(-2, 0), new Vector3(2, 0)));
        // A segment starting at the centre crosses the circle once.
        Assert.Equal(new[] { new Vector3(1, 0) }, test.LineCircleIntersection(Vector3.zero, 1, Vector3.zero, new Vector3(2, 0)));
        // A miss returns null, not an empty array.
        Assert.Null(test.LineCircleIntersection(Vector3.zero, 1, new Vector3(-2, 2), new Vector3(2, 2)));
    }

    [Fact]
    public void ClosestPointIsClampedToTheSegmentsEnds()
    {
        float t = 0;
        Vector2 d = Vector2.zero, a = new Vector2(0, 0), b = new Vector2(10, 0);
        BulletManager.ClosestPtPointSegment(new Vector2(4, 3), a, b, ref t, ref d);
        // (4, 3) projects 4 units along a 10-long segment, so t = 0.4.
        Assert.Equal((0.4f, new Vector2(4, 0)), (t, d));
        BulletManager.ClosestPtPointSegment(new Vector2(-5, 3), a, b, ref t, ref d);
        // Points beyond either end clamp to t = 0 or 1.
        Assert.Equal((0f, a), (t, d));
        BulletManager.ClosestPtPointSegment(new Vector2(15, 3), a, b, ref t, ref d);
        Assert.Equal((1f, b), (t, d));
    }

    // A laser from (10, 10) pointing up, 40 long and 4 wide at scale 2: it ends at (10, 90), 8 wide.
    [Theory]
    [InlineData(13, 50, 10, 50, 3, true, true)]
    [InlineData(16, 50, 10, 50, 6, true, false)]
    [InlineData(10, 95, 10, 90, 5, false, false)]
    public void LaserCalcItemPlacesAPointInsideBesideOrPastTheBeam(float x, float y, float nearX, float nearY, float distance, bool inLine, bool inBeam)
    {
        var laser = Host.Make("Laser").GetComponent<RectTransform>();
        (laser.position, laser.eulerAngles, laser.sizeDelta, laser.lossyScale) = (new Vector3(10, 10), new Vector3(0, 0, 90), new Vector2(40, 4), new Vector3(2, 2, 1));
        var item = new LaserCalcItem(new Vector2(x, y), laser);
        Near(new Vector2(0, 1), item.GetDirection());
        // The scaled beam is 80 long and 8 wide, so its half-width is 4. The point (13, 50) is 3
        // off the axis, inside the beam; (16, 50) is 6 off, only in line; (10, 95) is past the
        // end, 5 from (10, 90).
        Near(new Vector2(nearX, nearY), item.GetNearPoint());
        Assert.Equal(distance, item.GetDistance(), 3);
        Assert.Equal((inLine, inBeam), (item.IsInsideLaserLine(), item.IsInsideLaser()));
    }

    [Fact]
    public void SparkEdgeIsBuriedPastNinetyDegreesFromTheNormal()
    {
        var buried = new HibanaBuriedItem(new Vector2(0, 1), new Vector2(1, -1), Vector2.zero, false);
        Assert.True(buried.IsBuried());
        // The edge lies 135° from the normal, which is 45° past the 90° limit.
        Assert.Equal(45f, buried.GetBuriedAngle(), 3);
        Assert.False(new HibanaBuriedItem(new Vector2(0, 1), new Vector2(1, 1), Vector2.zero, false).IsBuried());
    }

    // The marker 20 above the laser's middle: curve input (48 - 20) / 48.
    [Fact]
    public void LaserSparksConeRateAndColourWithin48Units()
    {
        var test = Scenes.Laser();
        Hold(100, 20);
        var spark = test.particles[0];
        Assert.True(spark.isPlaying);
        Near(new Vector2(100, 0), spark.transform.position);
        Assert.Equal(60f, spark.shape.arc, 3);
        // 300 × 28 / 48 = 175 particles per second.
        Assert.Equal(300f * 28 / 48, spark.emission.rateOverTime, 3);
        var colour = spark.main.startColor;
        Hold(100, 20);
        // The start colour changes between frames even when the pointer stays still.
        Assert.NotEqual(colour, spark.main.startColor);
        Hold(100, 49);
        Assert.False(spark.isPlaying);
    }

    [Theory]
    [InlineData(true, 42f)]
    [InlineData(false, 20f)]
    public void AdjustTextFollowsThePreferredHeightOnlyWhenOn(bool adjustHeight, float height)
    {
        var text = Scenes.AdjustedText(adjustHeight);
        Host.Step();
        text.text = "three\nlines\nnow";
        Host.Step();
        // Width stays 300. The height grows to 42 only when adjustment is on, and otherwise stays
        // 20.
        Assert.Equal(new Vector2(300, height), text.rectTransform.sizeDelta);
    }
}
