/*
 * Moves a marker object to the pointer while the left mouse button is held. Each frame it tests
 * the marker against a rotated rectangular mirror, which is the first child's rect. When the
 * marker can reach the mirror, it places spark particles at the nearest long-edge point and aims
 * them between the mirror axis and the marker direction. Start instantiates the particle prefab
 * and collects its ParticleSystems. Update moves the marker and then calls DrawFireSpark, which
 * plays or stops them.
 */
using UnityEngine;
using UnityEngine.Rendering;


public class TestSc : MonoBehaviour
{
    public GameObject pc = null;

    RectTransform rect;
    RectTransform mirror;

    /// <summary>
    /// Set by PlayParticle and cleared by StopParticle, so Stop is issued once after the particles
    /// have been playing.
    /// </summary>
    bool isPlayParticle = false;

    [SerializeField]
    SortingGroup sortGrp = null;

    GameObject particleObj = null;
    [SerializeField]
    GameObject particlePrefab = null;

    public GameObject[] hits;

    public ParticleSystem[] particles;

    void Start()
    {
            rect = GetComponent<RectTransform>();
            mirror = this.transform.GetChild(0).GetComponent<RectTransform>();

            // The spark object becomes a child of the sorting group, not of this object, so it is
            // destroyed separately in OnDestroy.
            particleObj = Instantiate(particlePrefab, sortGrp.transform, false);

            particles = particleObj.GetComponentsInChildren<ParticleSystem>();
    }

    private void OnDestroy()
    {
        Destroy(particleObj, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 pos = Input.mousePosition;
            // ScreenToWorldPoint needs a depth from the camera; 10 is used, then the world z is
            // forced to 90.
            pos.z = 10f;

            Vector3 worldPos = Camera.main.ScreenToWorldPoint(pos);
            worldPos.z = 90f;

            pc.gameObject.transform.position = worldPos;
        }

        DrawFireSpark();
    }


    void PlayParticle()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Play();
        }

        isPlayParticle = true;
    }

    void StopParticle()
    {
        if(isPlayParticle == false)
        {
            return;
        }

        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Stop();
        }

        isPlayParticle = false;

    }



    void DrawFireSpark()
    {
        float rayRange = 16f;
        Vector2 rayStart = pc.transform.position;
        Vector2 mirrorPos = mirror.transform.position;
        Vector2 rightTopMirrorPoint = mirror.transform.position;
        Vector2 rightBottomMirrorPoint = mirror.transform.position;
        Vector2 mirrorEndPoint = mirror.transform.position;
        Vector2 mirrorScale = new Vector2();

        mirrorScale.x = mirror.rect.width;
        mirrorScale.y = mirror.rect.height;
        // Rect size times lossy scale gives the mirror's world-space width and height.
        mirrorScale *= mirror.transform.lossyScale;

        float angleZ = mirror.transform.eulerAngles.z * Mathf.Deg2Rad;

        // The end point lies one world width from the transform position along the rotated x axis;
        // e.g. width 4 at 90° gives position + (0, 4).
        mirrorEndPoint.x += (mirrorScale.x * Mathf.Cos(angleZ));
        mirrorEndPoint.y += (mirrorScale.x * Mathf.Sin(angleZ));


        Vector2 vector = (mirrorPos - mirrorEndPoint).normalized;

        float halfUp = mirrorScale.y / 2;

        // Perpendicular to the mirror axis with length half the height, so the two long edges lie
        // at mirrorPos ± p and mirrorEndPoint ± p.
        Vector2 p = Quaternion.Euler(0, 0, 90) * vector * halfUp;

        // Corners named right sit at the transform position, and corners named left sit at the end
        // point.
        rightTopMirrorPoint = mirrorPos - p;
        rightBottomMirrorPoint = mirrorPos + p;
        Vector2 leftTopMirrorPoint = mirrorEndPoint - p;
        Vector2 leftBottomMirrorPoint = mirrorEndPoint + p;

        float outRangeLine = 0.0f;
        Vector2 topEdgePoint = Vector2.zero;
        Vector2 bottomEdgePoint = Vector2.zero;

        BulletManager.ClosestPtPointSegment(rayStart, rightTopMirrorPoint, leftTopMirrorPoint, ref outRangeLine, ref topEdgePoint);
        BulletManager.ClosestPtPointSegment(rayStart, rightBottomMirrorPoint, leftBottomMirrorPoint, ref outRangeLine, ref bottomEdgePoint);

        Vector2 reflectionPoint;
        float length1 = Vector2.Distance(rayStart, topEdgePoint);
        float length2 = Vector2.Distance(rayStart, bottomEdgePoint);
        Vector2 rightMirrorPoint, leftMirrorPoint;
        float length;

        // On a tie, the top edge is chosen.
        if (length1 > length2)
        {
            reflectionPoint = bottomEdgePoint;

            rightMirrorPoint = rightBottomMirrorPoint;
            leftMirrorPoint = leftBottomMirrorPoint;
            length = length2;
        }
        else
        {
            reflectionPoint = topEdgePoint;

            rightMirrorPoint = rightTopMirrorPoint;
            leftMirrorPoint = leftTopMirrorPoint;
            length = length1;
        }

        // Zero means the nearest point is beside the mirror, so the end test is skipped. Negative
        // means the marker lies beyond the short edge at the transform position, and positive
        // beyond the short edge at the end point.
        float dot = Vector3.Dot(vector, (reflectionPoint - rayStart).normalized);

        if (dot != 0.0f)
        {
            Vector2 shortEdgeDir;
            float angle1;
            float angle2;

            if (dot < 0.0f)
            {
                shortEdgeDir = (rightTopMirrorPoint - rightBottomMirrorPoint).normalized;
                angle1 = Vector3.Angle(shortEdgeDir, rayStart - rightTopMirrorPoint);
                angle2 = Vector3.Angle(-shortEdgeDir, rayStart - rightBottomMirrorPoint);
            }
            else
            {
                shortEdgeDir = (leftTopMirrorPoint - leftBottomMirrorPoint).normalized;
                angle1 = Vector3.Angle(shortEdgeDir, rayStart - leftTopMirrorPoint);
                angle2 = Vector3.Angle(-shortEdgeDir, rayStart - leftBottomMirrorPoint);
            }

            var angle = Mathf.Min(angle1, angle2);


            // Both corner angles reach 90° only when the marker sits between the extended
            // long-edge lines, facing the short edge head-on; then no spark is shown.
            if (angle >= 90.0f)
            {
                StopParticle();
                return;
            }
        }

        // The chosen edge must cross or lie inside a circle of radius rayRange around the marker;
        // an edge with no crossing lies wholly inside when one of its ends does.
        var intersection = LineCircleIntersection(rayStart, rayRange, rightMirrorPoint, leftMirrorPoint);
        if (intersection == null && Vector2.Distance(rayStart, rightMirrorPoint) > rayRange)
        {
            StopParticle();
            return;
        }

        Vector2 result = -vector; //鏡に向かってくる方向
        Vector3 from = rayStart - reflectionPoint; //衝突した点から始まる次の方向

        from.Normalize();

        // Fades linearly from 1 at the reflection point to 0 at 0.8 × 16 = 12.8 units; e.g. 6.4
        // units gives 0.5.
        float alphaValue = 1f - (Vector2.Distance(reflectionPoint, rayStart) / (rayRange * 0.8f));

        if(alphaValue < 0.0f)
        {
            alphaValue = 0.0f;
        }

        float finalAlpha = 0.0f;
        Vector2 setVector = Vector2.zero;

        for (int i = 0; i < particles.Length; i++)
        {
            // Wider emitter arcs lean further toward the marker; e.g. arc 30 adds 19/90 ≈ 0.21.
            // The cap keeps the blend under 0.3.
            finalAlpha = alphaValue + ((particles[i].shape.arc / 2 + 4) / 90f);

            if (finalAlpha > 0.29999998f)
            {
                finalAlpha = 0.29999998f;
            }

            setVector = Vector2.Lerp(result, from, finalAlpha);
            particles[i].transform.position = reflectionPoint;
            // Turns each particle's local +x onto the blended direction.
            particles[i].transform.rotation = Quaternion.FromToRotation(Vector3.right, setVector);
        }

        PlayParticle();
    }

    /// <summary>
    /// Solves |rayStart + t·dir − center|² = radius² and returns the points whose t lies in [0, 1].
    /// It returns null when there is no real root or neither root falls on the segment. A
    /// zero-length segment gives NaN roots and so null. A tangent gives two equal points.
    /// </summary>
    public Vector3[] LineCircleIntersection(Vector3 center, float radius, Vector3 rayStart, Vector3 rayEnd)
    {
        Vector3 dir = rayEnd - rayStart;
        Vector3 diff = rayStart - center;

        float a = Vector3.Dot(dir, dir);
        float b = 2.0f * Vector3.Dot(diff, dir);
        float c = Vector3.Dot(diff, diff) - radius * radius;

        float determinant = b * b - 4.0f * a * c;

        if (determinant < 0.0f)
        {
            return null;
        }

        determinant = Mathf.Sqrt(determinant);
        float t1 = (-b - determinant) / (2.0f * a);
        float t2 = (-b + determinant) / (2.0f * a);

        Vector3[] result = null;
        if (0.0f <= t1 && t1 <= 1.0f && 0.0f <= t2 && t2 <= 1.0f)
        {
            result = new Vector3[2];
            result[0] = rayStart + dir * t1;
            result[1] = rayStart + dir * t2;
        }
        else if (0.0f <= t1 && t1 <= 1.0f)
        {
            result = new Vector3[1];
            result[0] = rayStart + dir * t1;
        }
        else if (0.0f <= t2 && t2 <= 1.0f)
        {
            result = new Vector3[1];
            result[0] = rayStart + dir * t2;
        }

        return result;
    }
}
