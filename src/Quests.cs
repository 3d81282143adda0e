/*
 * Serializable quest record: id sets display order, uid links progress reports and saves;
 * QuestData wraps the list for quest_data.bin.
 */
using System;

[Serializable]
public class Quests
{
    public int id;
    public int uid;
    public string questName;
    public string desc;
    public float progress;
    public float goal;
    public bool completed;
    public RewardType rewardType;
    public int rewardAmount;
}

[Serializable]
public class QuestData
{
    public System.Collections.Generic.List<Quests> myQuests_data;
}
