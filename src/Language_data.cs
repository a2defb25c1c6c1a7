// Text id n is element n - 1. 1-6 monsters, 7-9 bosses, 10-17 upgrades, 18-38 tasks.
// In tasks "@" is the monster/boss name (titles) or the target count (descriptions).
public static class Language_data
{
    /// <summary>
    /// Chinese texts. All three arrays hold 38 entries in the same order, since one text id indexes
    /// each of them: id 20 is element 19, the boss-task title, whose @ takes the boss name.
    /// </summary>
    public static string[] ch =
    {
        "恶魔", "大恶魔", "小矮人", "雪人", "白熊", "海豹",
        "恶魔王", "雪人王", "白熊王",
        "生命上限", "恢复时间", "攻击力", "一颗心",
        "多一颗心", "恢复更快", "攻击更强", "恢复一颗心",
        "狩猎：@", "击败@个敌人", "首领：@", "击败@次",
        "炮手", "用武器击中首领@次", "陷阱", "触发@个陷阱", "踩砖", "踩@块砖",
        "星星", "收集@颗星星", "道具", "收集@个道具", "慷慨", "送出@份礼物",
        "找树", "找到@棵树", "旅行者", "通过@关", "传奇",
    };
    /// <summary>
    /// English texts. Id 38, the last element, has no @: Task_data uses it only as a title, and its
    /// entry 17 shares description 37 with entry 16.
    /// </summary>
    public static string[] en =
    {
        "Demon", "Big demon", "Dwarf", "Snowman", "White bear", "Seal",
        "Demon king", "Snow king", "Bear king",
        "Max life", "Recovery", "Attack", "One heart",
        "One more heart", "Recover faster", "Hit harder", "Restore a heart",
        "Hunt: @", "Defeat @ enemies", "Boss: @", "Defeat @ times",
        "Gunner", "Hit a boss @ times with a weapon", "Trapper", "Trigger @ traps", "Mason", "Tread on @ bricks",
        "Stars", "Collect @ stars", "Bonuses", "Collect @ bonuses", "Generous", "Give @ gifts",
        "Forester", "Find @ trees", "Traveller", "Finish @ levels", "Legend",
    };
    /// <summary>
    /// French texts, matching ch and en element for element; an entry added to one array needs a
    /// counterpart in the other two.
    /// </summary>
    public static string[] fr =
    {
        "Démon", "Grand démon", "Nain", "Bonhomme de neige", "Ours blanc", "Phoque",
        "Roi démon", "Roi des neiges", "Roi des ours",
        "Vie max", "Récupération", "Attaque", "Un cœur",
        "Un cœur de plus", "Récupère plus vite", "Frappe plus fort", "Rend un cœur",
        "Chasse : @", "Vaincre @ ennemis", "Boss : @", "Vaincre @ fois",
        "Artilleur", "Toucher @ fois un boss à l'arme", "Piégeur", "Déclencher @ pièges", "Maçon", "Marcher sur @ briques",
        "Étoiles", "Ramasser @ étoiles", "Bonus", "Ramasser @ bonus", "Généreux", "Offrir @ cadeaux",
        "Forestier", "Trouver @ sapins", "Voyageur", "Finir @ niveaux", "Légende",
    };
}
