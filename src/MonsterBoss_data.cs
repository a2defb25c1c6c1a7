// DemonBoss, SnowmanBoss, WhiteBearBoss
public static class MonsterBoss_data
{
    /// <summary>
    /// WhiteBearBoss reads index 2 here, so its BossId is 3.
    /// </summary>
    public static int[] id = { 1, 2, 3 };
    public static int[] NameId = { 7, 8, 9 };
}
