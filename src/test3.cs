/*
 * Draws a spark spray where a movable point meets a laser-like target. Each frame, holding the
 * left mouse button moves kizyun to the cursor. A LaserCalcItem built from kizyun's position and
 * target's RectTransform then supplies the distance, near point and direction. Beyond
 * maxHitDistance every particle system stops; otherwise DrawFireSpark narrows and tilts the arc
 * the closer kizyun gets, moves the emitters to the near point and plays them. isPlayParticle
 * gates the colour cycling.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class test3 : MonoBehaviour {


    public GameObject target;
    public GameObject kizyun;

    /// <summary>
    /// 旧実装の残り滓
    /// </summary>
    public ParticleSystem dotParticle;

    public ParticleSystem[] particles;

    /// <summary>
    /// Set from particles.Length in Start and used as the bound of every particle loop.
    /// </summary>
    private int particleCnt;
    public float dirLerp = 0.5f;
    /// <summary>
    /// Cut-off distance for sparks and the divisor of the emission curve input.
    /// </summary>
    private float maxHitDistance = 48;
    private float hitWeightMax = 44;

    /// <summary>
    /// レーザーから外れている時の、火花到達アクセプタンス
    /// </summary>
    private float particleEventR = 16;

    private LaserCalcItem item;

    /// <summary>
    /// Base emission rates indexed alongside particles, so particles must hold at most two systems.
    /// </summary>
    private float[]     emissions           = new float[] { 300    , 300     };
    
    private float       maxLerpAdjust      = 0.30f;

    private float       maxLerpReciprocal;

    /// <summary>
    /// The spray arc narrows from 120 degrees at newLayRate 0 to 14 degrees at the 0.35 cap.
    /// </summary>
    private float       particleMaxAngle    = 120f;
    private float       particleMinAngle    = 014f;

    public AnimationCurve  particleAnimationCurve;

    private float particleBaseFloat            = 0.5f;
    private float particleColorFreq            = 2f;


    public bool         stopParticle        = false;
    /// <summary>
    /// Set by PlayParticle and StopParticle; SetParticleColor returns early while it is false.
    /// </summary>
    private bool        isPlayParticle      = false;
    private Color       particleColor;





    void Start()
    {
        this.particleCnt = particles.Length;
        this.maxLerpReciprocal = 1f / this.maxLerpAdjust;


    }


    Vector3 ConvertVec2ToVec3(Vector2 vec)
    {
        return new Vector3(vec.x, 0, vec.y);
    }

    /// <summary> 
    /// v -> degrees > 0 : counterclockwise 
    /// </summary>       
    public Vector2 Rotate(Vector2 v, float degrees)
    {
        
        return Quaternion.Euler(0, 0, degrees) * v;

    }


    void Update()
    {

        SetParticleColor();


        // Called directly so kizyun moves before DrawFireSpark reads its position.
        OnMouseDrag();
            DrawFireSpark();
        
        
    }


    private void DrawFireSpark()
    {


        Vector2 fromPos = kizyun.transform.position;
                
        item = new LaserCalcItem(fromPos, target.GetComponent<RectTransform>());



        // Past 48 units all systems stop and no aiming is computed.
        if (item.GetDistance() > maxHitDistance)
        {
            StopParticle();
            return;
        }

                


        Vector2 fromToNearPoint;


        if (item.IsInsideLaserLine())
        {
            fromToNearPoint = (item.GetNearPoint() - fromPos ).normalized;
        }
        else
        {
            fromToNearPoint = (fromPos - item.GetNearPoint()).normalized;
        }

                


        float angle         = this.particleMaxAngle;
        float newLayRate    = 0f;
        float maxLayRate    = 0.35f;


        if (item.IsInsideLaser())
        {
            newLayRate = maxLayRate;
        }

        else if (item.GetDistance() <= particleEventR)
        {
            // With the divisor 12.8, a near point 10 away gives 1 − 10/12.8 ≈ 0.22, one 2 away
            // gives 0.84 and is capped to 0.35, and one 14 away goes negative and is clamped to 0.
            newLayRate = 1f - Vector2.Distance(item.GetNearPoint(), fromPos) / (particleEventR * 0.8f);

            if(newLayRate < 0f)
            {
                newLayRate = 0f;
            }

            else if(newLayRate >= maxLayRate)
            {
                newLayRate = maxLayRate;
            }
        }

                
        // With a weight of at most 0.35, the spray stays mostly along the laser direction.
        Vector2 particleDir = Vector2.Lerp( item.GetDirection() , fromToNearPoint, newLayRate);
        // Maps the rate linearly onto the arc; for example, 0.22 gives 120 − 106 × 0.63 ≈ 53
        // degrees.
        angle = this.particleMaxAngle - (this.particleMaxAngle - this.particleMinAngle) * newLayRate * (1f / maxLayRate);

        Vector2 laserNormal = Rotate(item.GetDirection() , 90).normalized;
        float aDot = Vector2.Dot(fromToNearPoint, laserNormal);


        bool isInverse = false;

        Vector2 vecR;
        Vector2 vecL; 

        // The sign of aDot picks the side fromToNearPoint lies on, and the rotation sense of the
        // two edges flips with it, mirroring them across particleDir.
        if (aDot < 0f)
        {
            vecR = Rotate(particleDir, angle / 2).normalized;
            vecL = Rotate(particleDir, -(angle / 2)).normalized;
            isInverse = true;
        }
        else
        {
            vecR = Rotate(particleDir, -(angle / 2)).normalized;
            vecL = Rotate(particleDir, (angle / 2)).normalized;
            isInverse = false;
        }


        float adjustAngle;
        if (isInverse)
        {
            laserNormal = Rotate(item.GetDirection(), -90);
        }
        else
        {
            laserNormal = Rotate(item.GetDirection(), 90);
        }


        HibanaBuriedItem buriedItem = new HibanaBuriedItem(laserNormal, vecR, item.GetNearPoint(), false);
        

        if (buriedItem.IsBuried())
        {
            // The buried angle is applied with the opposite sign on the inverse side, matching the
            // sense in which vecR was first rotated.
            adjustAngle = buriedItem.GetBuriedAngle() * ((isInverse != true) ? 1 : -1);
            vecR = Rotate(vecR, adjustAngle).normalized;
        }


                
            float adjust    = .5f;

            // This equals angle unless the buried correction moved vecR.
            float currSpan = Vector2.Angle(vecR, vecL);

            // Turning vecR by half the span toward vecL gives the centre line of the arc.
            Vector2 spreadDir = Rotate(vecR, currSpan * ((isInverse != true) ? adjust : -adjust));

        float emissionDistance;
        if (item.IsInsideLaser())
        {
            emissionDistance = 0f;
        }
        else
        {
            emissionDistance = item.GetDistance();
        }

        for (int i = 0; particleCnt > i; i++)
            {


              // Unity's module structs write through to their particle system, so setting fields
              // on these copies changes the live system.
              var emission      = particles[i].emission;
              var shape = particles[i].shape;

                shape.arc = currSpan;

                particles[i].transform.position = item.GetNearPoint();


                // The curve input is (48 − d)/48, which is 1 inside the laser, 0.5 at 24 units and
                // 0 at 48, and the result is scaled by the base rate.
                emission.rateOverTime = this.particleAnimationCurve.Evaluate((maxHitDistance - emissionDistance) / maxHitDistance) * emissions[i];
                
                
                Vector3 newAngle = Quaternion.FromToRotation(Vector3.right, spreadDir.normalized).eulerAngles;
                
                // Stepping back half the span centres the shape's arc, which extends from its
                // rotation, on spreadDir.
                newAngle.z -= currSpan / 2;
                
                shape.rotation = newAngle;

            }

            PlayParticle();
        
        

    }


    private void StopParticle()
    {
        for (int i = 0; particleCnt > i; i++)
        {
            particles[i].Stop();
        }

        isPlayParticle = false;
    }

    private void PlayParticle()
    {
        for (int i = 0; particleCnt > i; i++)
        {
            particles[i].Play();
        }

        isPlayParticle = true;
    }

     private void SetParticleColor()
    {

        // While the systems are stopped, the colour stays at its last value.
        if(isPlayParticle != true)
        {
            return;
        }

        
        // Each channel stays within 0..1 (0.5 ± 0.5) and cycles twice a second; green and blue run
        // 240 and 480 degrees ahead of red.
        particleColor.r = (particleBaseFloat) + Mathf.Sin(Mathf.PI * 2 * particleColorFreq * Time.time) / 2;
        particleColor.g = (particleBaseFloat) + Mathf.Sin(Mathf.PI * 2 * particleColorFreq * Time.time + 240 * Mathf.Deg2Rad)/ 2;
        particleColor.b = (particleBaseFloat) + Mathf.Sin(Mathf.PI * 2 * particleColorFreq * Time.time + 480 * Mathf.Deg2Rad) / 2;
        particleColor.a = 1;

        for (int i = 0; particleCnt > i; i++)
        {
            var main = particles[i].main;
            
            main.startColor = particleColor;
        }
    }


    void OnMouseDrag()
    {
        if (Input.GetMouseButton(0))
        {

            Vector3 vec = Input.mousePosition;
            // z sets the depth in front of the camera for the conversion; the result's z is then
            // fixed at 90.
            vec.z = 10;

            Vector3 mousePos = Camera.main.ScreenToWorldPoint(vec);
            mousePos.z = 90;
            
            kizyun.gameObject.transform.position = mousePos;


        }
    }

    


}
