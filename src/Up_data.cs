// Rows: 1 max life, 2 recovery time, 3 attack, 4 one heart; columns: upgrade level.
public static class Up_data
{
    public static int[] id = { 1, 2, 3, 4 };
    public static int[] taskTittle = { 10, 11, 12, 13 };
    public static int[] taskDes = { 14, 15, 16, 17 };
    public static int[,] needMondey =
    {
        { 100, 200, 300, 400 },
        { 100, 200, 400, 800 },
        { 150, 300, 600, 1200 },
        { 50, 50, 50, 50 },
    };
    // Max lives, recovery seconds, damage, hearts given
    public static float[,] reward =
    {
        { 1, 2, 3, 4 },
        { 6, 5, 4, 3 },
        { 1, 2, 3, 4 },
        { 1, 1, 1, 1 },
    };
}
