/// <summary>
/// Serializable set of four reward kinds: Gold, Gem, Monster and Boost.
/// </summary>
[System.Serializable]
public enum RewardType{ Gold, Gem, Monster, Boost }
