/// <summary>
/// Quest uids, passed to Quest.UpdateQuest.
/// </summary>
public static class QuestType
{
    public const int ClickBoss = 0;
    public const int KillBoss = 3;
    public const int DealDamage = 6;
    public const int ClickMonster = 7;
    public const int KillMonster = 9;
    public const int HoldGold = 10;
}
