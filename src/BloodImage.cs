using UnityEngine.UI;

public class BloodImage : RawImage
{
}
