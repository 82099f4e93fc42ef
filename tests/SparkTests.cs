using StandIn;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

public class SparkTests : World
{
    static void Near(Vector2 expected, Vector2 actual) => Assert.True(Vector2.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

    static void Hold(float x, float y)
    {
        Host.Pointer(new Vector3(x, y), true);
        Host.Step();
    }

    // A mirror 100 wide and 10 high from (0, 0) along x: its long edges lie at y = 5 and y = -5.
    [Fact]
    public void MirrorSparksFlyFromTheNearestEdgeOnlyBesideAndNearTheMirror()
    {
        var prefab = Host.Prefab("Sparks");
        Host.Make("Spark1", prefab).AddComponent<ParticleSystem>();
        Host.Make("Spark2", prefab).AddComponent<ParticleSystem>();
        var root = Host.Make("MirrorTest", active: false);
        Host.Make("Mirror", root).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 10);
        var test = root.AddComponent<TestSc>().Wire("sortGrp", Host.Make("Sorting").AddComponent<SortingGroup>()).Wire("particlePrefab", prefab);
        test.pc = Host.Make("Marker");
        root.SetActive(true);

        Hold(50, 12);
        Assert.Equal(new Vector3(50, 12, 90), test.pc.transform.position);
        var spark = test.particles[1];
        Assert.True(spark.isPlaying);
        Near(new Vector2(50, 5), spark.transform.position);
        Near(new Vector2(0.7f, 0.3f).normalized, spark.transform.rotation * Vector3.right);
        Hold(50, -12);
        Near(new Vector2(50, -5), spark.transform.position);
        Hold(130, 2);
        Assert.False(spark.isPlaying);
        Hold(50, 12);
        Hold(50, 30);
        Assert.False(spark.isPlaying);

        Object.Destroy(root);
        Host.Step();
        Assert.NotNull(Object.FindObjectOfType<ParticleSystem>());
        Host.Run(1f);
        Assert.Null(Object.FindObjectOfType<ParticleSystem>());
    }

    [Fact]
    public void LineCircleIntersectionFindsTwoOneOrNoHits()
    {
        var test = new GameObject("Test").AddComponent<TestSc>();
        Assert.Equal(new Vector3[] { new Vector3(-1, 0), new Vector3(1, 0) }, test.LineCircleIntersection(Vector3.zero, 1, new Vector3(-2, 0), new Vector3(2, 0)));
        Assert.Equal(new Vector3[] { new Vector3(1, 0) }, test.LineCircleIntersection(Vector3.zero, 1, Vector3.zero, new Vector3(2, 0)));
        Assert.Null(test.LineCircleIntersection(Vector3.zero, 1, new Vector3(-2, 2), new Vector3(2, 2)));
    }

    [Fact]
    public void ClosestPointIsClampedToTheSegmentsEnds()
    {
        float t = 0;
        Vector2 d = Vector2.zero;
        Vector2 a = new Vector2(0, 0), b = new Vector2(10, 0);
        BulletManager.ClosestPtPointSegment(new Vector2(4, 3), a, b, ref t, ref d);
        Assert.Equal((0.4f, new Vector2(4, 0)), (t, d));
        BulletManager.ClosestPtPointSegment(new Vector2(-5, 3), a, b, ref t, ref d);
        Assert.Equal((0f, a), (t, d));
        BulletManager.ClosestPtPointSegment(new Vector2(15, 3), a, b, ref t, ref d);
        Assert.Equal((1f, b), (t, d));
    }

    // A laser from (10, 10) pointing up (90°), 40 long and 4 wide at scale 2: it ends at (10, 90), 8 wide.
    [Fact]
    public void LaserCalcItemPlacesAPointInsideBesideOrPastTheBeam()
    {
        var laser = Host.Make("Laser").GetComponent<RectTransform>();
        (laser.position, laser.eulerAngles, laser.sizeDelta, laser.lossyScale) = (new Vector3(10, 10), new Vector3(0, 0, 90), new Vector2(40, 4), new Vector3(2, 2, 1));

        var inside = new LaserCalcItem(new Vector2(13, 50), laser);
        Near(new Vector2(0, 1), inside.GetDirection());
        Near(new Vector2(10, 50), inside.GetNearPoint());
        Assert.Equal((3f, true, true), (inside.GetDistance(), inside.IsInsideLaserLine(), inside.IsInsideLaser()), new Approx());
        var beside = new LaserCalcItem(new Vector2(16, 50), laser);
        Assert.Equal((6f, true, false), (beside.GetDistance(), beside.IsInsideLaserLine(), beside.IsInsideLaser()), new Approx());
        var past = new LaserCalcItem(new Vector2(10, 95), laser);
        Near(new Vector2(10, 90), past.GetNearPoint());
        Assert.Equal((5f, false, false), (past.GetDistance(), past.IsInsideLaserLine(), past.IsInsideLaser()), new Approx());
    }

    class Approx : System.Collections.Generic.IEqualityComparer<(float, bool, bool)>
    {
        public bool Equals((float, bool, bool) x, (float, bool, bool) y) => System.Math.Abs(x.Item1 - y.Item1) < 1e-3f && (x.Item2, x.Item3) == (y.Item2, y.Item3);
        public int GetHashCode((float, bool, bool) obj) => 0;
    }

    [Fact]
    public void SparkEdgeIsBuriedPastNinetyDegreesFromTheNormal()
    {
        var buried = new HibanaBuriedItem(new Vector2(0, 1), new Vector2(1, -1), Vector2.zero, false);
        Assert.True(buried.IsBuried());
        Assert.Equal(45f, buried.GetBuriedAngle(), 3);
        Assert.False(new HibanaBuriedItem(new Vector2(0, 1), new Vector2(1, 1), Vector2.zero, false).IsBuried());
    }

    // A laser 200 long and 10 wide from (0, 0) along x; the marker 20 above its middle.
    [Fact]
    public void LaserSparksConeRateAndColourWithin48Units()
    {
        var root = Host.Make("LaserTest");
        var laser = Host.Make("Laser", root);
        laser.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 10);
        var test = root.AddComponent<test3>();
        (test.target, test.kizyun) = (laser, Host.Make("Marker"));
        test.particles = new[] { Host.Make("Spark1").AddComponent<ParticleSystem>(), Host.Make("Spark2").AddComponent<ParticleSystem>() };
        test.particleAnimationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        Hold(100, 20);
        var spark = test.particles[0];
        Assert.True(spark.isPlaying);
        Near(new Vector2(100, 0), spark.transform.position);
        Assert.Equal(60f, spark.shape.arc, 3);
        Assert.Equal(300f * 28 / 48, spark.emission.rateOverTime, 3);
        var colour = spark.main.startColor;
        Hold(100, 20);
        Assert.NotEqual(colour, spark.main.startColor);
        Hold(100, 49);
        Assert.False(spark.isPlaying);
    }

    [Theory]
    [InlineData(true, 42f)]
    [InlineData(false, 20f)]
    public void AdjustTextFollowsThePreferredHeightOnlyWhenOn(bool adjustHeight, float height)
    {
        var text = Host.Make("Text").AddComponent<Text>();
        text.rectTransform.sizeDelta = new Vector2(300, 20);
        text.gameObject.AddComponent<AdjustText>().adjustHeight = adjustHeight;
        Host.Step();
        text.text = "three\nlines\nnow";
        Host.Step();
        Assert.Equal(new Vector2(300, height), text.rectTransform.sizeDelta);
    }
}
