/*
 * Runs a set of hole seals with one shared health pool of 3. SealOut picks a hole weighted by
 * which hole is nearest the player. It tags the chosen seal "monster" on layer 8 and leaves every
 * other seal untagged on layer 0. That seal's OutHole and IntoHole timers call SealOut again, and
 * DeathFunc ends the cycle with rewards.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class SealControl : MonsterBase
{
    public GameObject[] sealObjs;
    int outId;
    /// <summary>
    /// Fixed at 3 slots, so sealObjs may hold at most three seals.
    /// </summary>
    Seal[] sealArr = new Seal[3];
    /// <summary>
    /// Untags every seal and hides its bar, which was created in Seal.Awake, then brings the first
    /// seal out.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < sealObjs.Length; i++)
        {
            sealArr[i] = sealObjs[i].transform.GetComponent<Seal>();
            sealObjs[i].transform.tag = "Untagged";
            sealObjs[i].layer = 0;
        }
        healthPoint = 3;
        for (int i = 0; i < sealObjs.Length; i++)
        {
            // BloodStrip must already exist here, which depends on Seal.Awake having run.
            sealArr[i].BloodStrip.gameObject.SetActive(false);
        }
        SealOut();
    }

    public void SealIn()
    {
        Debug.Log("sealIn");
        for (int i = 0; i < sealObjs.Length; i++)
        {
            sealArr[i].IntoHole();
            // Pulls every seal in and hides any remaining bars.
            if (sealArr[i].BloodStrip != null)
            {
                sealArr[i].BloodStrip.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The hole nearest the player within 100 units picks a table, case 1 to 3 for index 0 to 2.
    /// num is 1 to 90, so the three bands are 1–10, 11–50 and 51–90, i.e. 10/90, 40/90 and 40/90.
    /// </summary>
    public void SealOut()
    {
        Debug.Log("SealOut");
        int num = Random.Range(1, 91);
        Vector3 targetPos = RoleControl.Instance.standRole.transform.position;
        float distance = 100;
        int socketId = 0;
        for (int i = 0; i < sealObjs.Length; i++)
        {
            float dis = (targetPos - sealObjs[i].transform.position).magnitude;
            if (dis < distance)
            {
                distance = dis;
                socketId = i;
            }
        }
        // In every table the nearest hole itself gets 10/90. For example, with the player nearest
        // index 0 and num 37, outId is 1.
        switch (socketId + 1)
        {
            case 1:
                if (num <= 10)
                {
                    outId = 0;
                }
                else if (num >= 10 && num <= 50)
                {
                    outId = 1;
                }
                else if (num > 50)
                {
                    outId = 2;
                }
                break;
            case 2:
                if (num <= 10)
                {
                    outId = 1;
                }
                else if (num >= 10 && num <= 50)
                {
                    outId = 0;
                }
                else if (num > 50)
                {
                    outId = 2;
                }
                break;
            case 3:
                if (num <= 10)
                {
                    outId = 2;
                }
                else if (num >= 10 && num <= 50)
                {
                    outId = 1;
                }
                else if (num > 50)
                {
                    outId = 0;
                }
                break;
        }
        // Clears every hole first so only the chosen seal is a valid target.
        for (int i = 0; i < sealObjs.Length; i++)
        {
            sealObjs[i].transform.tag = "Untagged";
            sealObjs[i].layer = 0;
        }
        sealObjs[outId].transform.tag = "monster";
        sealObjs[outId].layer = 8;
        Debug.Log("outId --- " + outId);
        sealArr[outId].OutHole();
    }

    /// <summary>
    /// SealIn hides the bars; each IntoHole returns early because the pool is empty. Stars appear
    /// at the last seal that came out, and the kill uses the controller's id.
    /// </summary>
    public void DeathFunc()
    {
        SealIn();
        sealObjs[outId].transform.tag = "Untagged";
        sealObjs[outId].layer = 0;
        starNum = Random.Range(2,5);
        helpMethod.Instance.CreateStar(sealObjs[outId].transform,starNum,0.4f,1);
        Common.AddPlayerData(Common.GameType.KillMonster, id, 1);
        PlayerManager.SavePlayer();
    }


    /// <summary>
    /// Makes the seal that is out untargetable without moving it.
    /// </summary>
    public void ChangeState()
    {
        sealObjs[outId].transform.tag = "Untagged";
        sealObjs[outId].layer = 0;
    }
}
