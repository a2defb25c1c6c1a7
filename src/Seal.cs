/*
 * One of several hole seals that share a single health pool kept on the parent SealControl.
 * beAttacked lowers the controller's healthPoint and copies it into the seal's own field, so each
 * bar shows the shared value. A seal that comes out goes back in after 3 s, and 3 s after going in
 * the controller picks the next hole. The die animation ends in the controller's DeathFunc.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
public class Seal : MonsterBase
{

    SealControl sealControl;

    /// <summary>
    /// Runs in Awake so BloodStrip exists before SealControl.Start hides it. The parent must carry
    /// SealControl.
    /// </summary>
    void Awake()
    {
        skeletonAni = transform.GetComponent<SkeletonAnimation>();
        sealControl = transform.parent.transform.GetComponent<SealControl>();

        detectionRange = 5f;
        monsterName = "Seal";
        transform.name = monsterName;
        healthPoint = 3;
        CreateBloodStrip();
    }

    void Start()
    {

    }
    void Update()
    {
        // Keeps the bar above the seal's screen position each frame.
        if(BloodStrip != null)
        {
            Vector3 temp = Camera.main.WorldToScreenPoint(transform.position);
            BloodStrip.transform.position = new Vector3(temp.x, temp.y + offset, temp.z);
        }
    }


    /// <summary>
    /// Returns once the shared pool is empty; a lethal hit plays die and hands death to the
    /// controller. UpdateBloodStrip then returns for the Seal name without scheduling death().
    /// </summary>
    public override void beAttacked(Vector3 pos, int attack =1)
    {
        if (sealControl.healthPoint <= 0)
        {
            return;
        }    
        HitAni();
        sealControl.healthPoint -= attack;
        healthPoint = sealControl.healthPoint;
        if (sealControl.healthPoint <= 0)
        {
            transform.tag = "Untagged";
            TrackEntry trackEntry1 = skeletonAni.AnimationState.SetAnimation(0, "die", false);
            trackEntry1.Complete += (trackEntry) =>
            {
                sealControl.DeathFunc();
            };
        }
        UpdateBloodStrip();
    }
    
    /// <summary>
    /// After the hit clip, it plays die and calls DeathFunc if the pool is empty, or returns to the
    /// breath loop otherwise.
    /// </summary>
    public void HitAni()
    {
        if (skeletonAni == null)
        {
            return;
        }
        TrackEntry track = skeletonAni.AnimationState.SetAnimation(0, "hit", false);
        track.Complete += (trackEntry) =>
        {
            if(sealControl.healthPoint <= 0)
            {
                transform.tag = "Untagged";
                TrackEntry trackEntry1 = skeletonAni.AnimationState.SetAnimation(0, "die", false);
                trackEntry1.Complete += (entry) =>
                {
                    sealControl.DeathFunc();
                };
            }
            else
            {
               skeletonAni.AnimationState.SetAnimation(0, "breath", true);
            }

            return;
        };

    }



    /// <summary>
    /// Untags the seal and sets layer 0 so it no longer counts as a target. The bar hides when the
    /// in clip ends, and the next SealOut is only scheduled while the pool is above 0.
    /// </summary>
    public void IntoHole()
    {
        if(sealControl.healthPoint <= 0)
        {
            return;
        }

        TrackEntry inEntry = skeletonAni.AnimationState.SetAnimation(0, "in", false);
        inEntry.Complete += (trackEntry) =>
        {
           BloodStrip.gameObject.SetActive(false);
        };
        if(sealControl.healthPoint > 0)
        {
             StartCoroutine(IntoHoleComplete());
        }
        transform.tag = "Untagged";
        transform.gameObject.layer = 0;
        
    }

    IEnumerator IntoHoleComplete()
    {
        yield return new WaitForSeconds(3);
        sealControl.SealOut();
    }

    /// <summary>
    /// Re-reads the shared health so the bar shows damage dealt while another seal was out, then
    /// goes back in 3 s later.
    /// </summary>
    public void OutHole()
    {
        skeletonAni = transform.GetComponent<SkeletonAnimation>();
        TrackEntry outEntry = skeletonAni.AnimationState.SetAnimation(0, "out", false);
        outEntry.Complete += (trackEntry) =>
        {    
            skeletonAni.AnimationState.SetAnimation(0, "breath", true);
        };
        BloodStrip.gameObject.SetActive(true);
        healthPoint = sealControl.healthPoint;
        UpdateBloodStrip();
        StartCoroutine(OutHoleComplete());
    }

    IEnumerator OutHoleComplete()
    {
        yield return new WaitForSeconds(3);
        IntoHole();
    }
}
