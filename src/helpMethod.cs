using DG.Tweening;
using UnityEngine;

public class helpMethod
{
    public static helpMethod Instance { get; } = new helpMethod();

    // Pickup prefabs under Resources/prop by type, as ChristmasHouse's gifts: 0 house_dd, 1 a star,
    // 2 house_wz, 3 house_ys.
    private static readonly string[] propNames = { "house_dd", "star", "house_wz", "house_ys" };

    /// <summary>
    /// num pickups fly out from tra to points on a ring round it at ground height over time seconds.
    /// </summary>
    public void CreateStar(Transform tra, int num, float time, int type = 1)
    {
        GameObject prefab = Resources.Load<GameObject>("prop/" + propNames[type]);
        for (int i = 0; i < num; i++)
        {
            GameObject star = Object.Instantiate(prefab, tra.position, Quaternion.identity);
            Vector3 end = tra.position + Quaternion.Euler(0, 360f * i / num, 0) * new Vector3(1.5f, 0, 0);
            star.transform.DOMove(new Vector3(end.x, 0, end.z), time);
        }
    }
}
