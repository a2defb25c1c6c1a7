// type is a Common.GameType; targetID rows are packed from column 0 and end at 0.
// Entries 12 and the last are not listed by TaskUI but count in its total.
public static class Task_data
{
    public static int[] id = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 };
    public static int[] taskTittle = { 18, 18, 18, 18, 18, 20, 20, 20, 22, 24, 26, 28, 30, 32, 34, 36, 38 };
    public static int[] taskDes = { 19, 19, 19, 19, 19, 21, 21, 21, 23, 25, 27, 29, 31, 33, 35, 37, 37 };
    public static int[] type = { 1, 1, 1, 1, 1, 2, 2, 2, 3, 4, 5, 6, 6, 7, 8, 9, 9 };
    // Pickups: 1 star, 2 invincible, 3 life (0, giant, cannot be a target)
    public static int[,] targetID =
    {
        { 1, 2, 0 }, { 3, 0, 0 }, { 4, 0, 0 }, { 5, 0, 0 }, { 6, 0, 0 },
        { 1, 0, 0 }, { 2, 0, 0 }, { 3, 0, 0 },
        { 1, 0, 0 }, { 1, 0, 0 }, { 1, 0, 0 }, { 1, 0, 0 }, { 2, 3, 0 },
        { 1, 0, 0 }, { 1, 0, 0 }, { 1, 0, 0 }, { 1, 0, 0 },
    };
    public static int[] targetNum = { 20, 10, 10, 5, 5, 1, 1, 1, 10, 10, 20, 100, 10, 10, 5, 12, 24 };
}
