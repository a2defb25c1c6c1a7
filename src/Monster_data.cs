// Demon, BigDemon, Dwarf, Snowman, WhiteBear, Seal
public static class Monster_data
{
    public static int[] id = { 1, 2, 3, 4, 5, 6 };
    public static int[] NameId = { 1, 2, 3, 4, 5, 6 };
}
