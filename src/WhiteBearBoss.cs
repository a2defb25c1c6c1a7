using UnityEngine;

public class WhiteBearBoss : WhiteBear
{
}
