using UnityEngine;

public class BigDemon : MonsterBase
{
    public bool isCreate;
}
