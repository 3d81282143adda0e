/// <summary>
/// Root uids of achievement chains, passed to Achievements.GetAchievementProgress.
/// </summary>
public static class AchievementType
{
    public const int ClickBoss = 1;
    public const int DealDamage = 11;
    public const int EarnGold = 41;
    public const int PopCoin = 61;
    public const int PopCrate = 71;
}
