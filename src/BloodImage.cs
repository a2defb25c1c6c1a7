using UnityEngine.UI;

/// <summary>
/// The health bar's fill. MonsterBase.CreateBloodStrip sets its uvRect width to the health.
/// </summary>
public class BloodImage : RawImage
{
}
