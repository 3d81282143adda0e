/// <summary>
/// Holds three string constants that are used as identifiers for the gold, level and damage
/// leaderboards.
/// </summary>
public static class LeaderboardManager{
    public const string leaderboard_total_gold = "LEADERBOARD_TOTAL_GOLD_ID";
    public const string leaderboard_highest_level = "LEADERBOARD_HIGHEST_LEVEL_ID";
    public const string leaderboard_total_damage = "LEADERBOARD_TOTAL_DAMAGE_ID";
}
