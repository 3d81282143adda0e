/*
 * Runs a single-track quest list: quests are created in code, merged with saved progress, ordered
 * by id, and the first incomplete one is shown. Other scripts report progress with UpdateQuest
 * using a quest's uid, which counts only for the active quest and only until its goal is reached.
 * Claiming the reward marks the quest complete and moves on. Progress and completion are saved to
 * quest_data.bin and matched by uid, so display order and save matching are independent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Quest : MonoBehaviour
{
    MonsterManager mm;
    UpgradeManager um;

    [SerializeField] GameObject questPanel;

    [SerializeField] Text titleText;
    [SerializeField] Text descText;
    [SerializeField] Text numText;
    [SerializeField] Text progressText;
    [SerializeField] Text rewardText;
    [SerializeField] Image progressImage;
    [SerializeField] Button claimButton;
    [SerializeField] GameObject questNotification;

    List<Quests> allQuests = new List<Quests>();
    List<Quests> myQuests = new List<Quests>();

    /// <summary>
    /// activeQuestID is an index into the sorted allQuests; activeQuestUID is the uid that reports
    /// must match.
    /// </summary>
    int activeQuestID;
    int activeQuestUID;

    public bool allQuestCompleted;

    private void Awake()
    {
        mm = GetComponent<MonsterManager>();
        um = GetComponent<UpgradeManager>();
    }

    void Start()
    {
        CreateQuest(0, 0, "Click Mania", "Click the boss 50 times to deal damage.", 50, RewardType.Gold, 50);
        CreateQuest(1, 1, "Tripple Monster", "Buy three level one monsters!", 3, RewardType.Gold, 50);
        CreateQuest(3, 2, "Strong Click", "Buy an upgrade of click damage!", 1, RewardType.Monster, 0);
        CreateQuest(4, 3, "Boss Conqueror", "Defeat a boss!", 1, RewardType.Monster, 1);
        CreateQuest(5, 4, "Merge Monster", "Merge monsters twice!", 2, RewardType.Monster, 1);
        CreateQuest(6, 6, "Elite Damage", "Deal a total of 1337 damage!", 1337, RewardType.Gold, 250);
        CreateQuest(7, 7, "Click Mania II", "Click the boss 500 times to deal damage.", 500, RewardType.Gold, 300);
        CreateQuest(8, 8, "Quad Monster", "Buy 4 level one monsters!", 4, RewardType.Monster, 1);
        CreateQuest(9, 9, "Boss Slayer", "Defeat 5 boss!", 5, RewardType.Monster, 1);
        CreateQuest(10, 5, "Full House", "Get a total of 10 monsters at the same time.", 10, RewardType.Gold, 500);
        CreateQuest(2, 13, "Time to sell", "Sell a monster to make room for new!", 1, RewardType.Monster, 1);
        CreateQuest(11, 11, "Autopia", "Reach 25 dps!", 25, RewardType.Monster, 1);
        CreateQuest(12, 10, "Goldfinger", "Accumulate 1500 gold!", 1500, RewardType.Gold, 1000);
        CreateQuest(13, 12, "The Postman", "Unlock monster crates in upgrades!", 1, RewardType.Gold, 500);

        // Loading runs before sorting, but it matches by uid, so list order does not matter.
        if (IO.FileExist("quest_data.bin"))
            Load_Quests();

        // Sorting by id sets display order, e.g. the quest with id 2 and uid 13 is shown third,
        // before uid 2 with id 3.
        allQuests = allQuests.OrderBy(x => x.id).ToList();

        SelectQuest();
    }

    void CreateQuest(int _id, int _uid, string _name, string _desc, float _goal, RewardType _rewardType, int _rewardAmount)
    {
        Quests quest = new Quests();

        quest.uid = _uid;
        quest.id = _id;
        quest.questName = _name;
        quest.desc = _desc;
        quest.progress = 0;
        quest.goal = _goal;
        quest.rewardType = _rewardType;
        quest.rewardAmount = _rewardAmount;
        quest.completed = false;

        allQuests.Add(quest);
    }

    /// <summary>
    /// A nonzero _static sets progress outright; otherwise _progress is added. Reports are ignored
    /// once every quest is done, for other uids, or while the claim button is enabled, which
    /// freezes a finished quest until claimed. Example: goal 50, progress 48, add 5 gives 53,
    /// clamped to 50 and made claimable.
    /// </summary>
    public void UpdateQuest(int _uid, float _progress, float _static)
    {
        if (allQuestCompleted || _uid != activeQuestUID || claimButton.interactable)
            return;

        if (_static == 0)
            allQuests[activeQuestID].progress += _progress;
        else allQuests[activeQuestID].progress = _static;

        if (allQuests[activeQuestID].progress >= allQuests[activeQuestID].goal)
        {
            allQuests[activeQuestID].progress = allQuests[activeQuestID].goal;
            questNotification.SetActive(true);
            claimButton.interactable = true;
        }

        progressImage.fillAmount = SetFillBar(activeQuestID);
        progressText.text = allQuests[activeQuestID].progress + " / " + allQuests[activeQuestID].goal;
    }

    public void ClaimReward()
    {
        questNotification.SetActive(false);
        GetQuestReward(allQuests[activeQuestID].rewardType, allQuests[activeQuestID].rewardAmount);
        allQuests[activeQuestID].completed = true;
        claimButton.interactable = false;
        SelectQuest();
    }

    /// <summary>
    /// Gold rewards add rewardAmt gold; monster rewards pass rewardAmt to SpawnMob at the origin.
    /// </summary>
    void GetQuestReward(RewardType rewardType, int rewardAmt)
    {
        switch (rewardType)
        {
            case RewardType.Gold: Currency.AddGold(rewardAmt, true); break;
            case RewardType.Gem: break;
            case RewardType.Monster: mm.SpawnMob(rewardAmt, Vector3.zero); break;
            case RewardType.Boost: break;
        }
    }

    /// <summary>
    /// Picks the first incomplete quest in id order. When none remain it sets allQuestCompleted,
    /// which makes UpdateQuest ignore every later report, and hides the panel.
    /// </summary>
    void SelectQuest()
    {
        for (int i = 0; i < allQuests.Count; i++)
        {
            if (!allQuests[i].completed)
            {
                activeQuestID = i;
                activeQuestUID = allQuests[i].uid;
                SpawnQuest(i);
                return;
            }
            activeQuestID = -1;
        }

        allQuestCompleted = true;
        questPanel.SetActive(false);
    }

    void SpawnQuest(int _id)
    {
        // For some uids the current state is checked on activation so a condition already met
        // counts: upgrade stacks for uids 2 and 12, gold held for the HoldGold uid, and
        // MonsterManager recounts for uids 5 and 11.
        if (activeQuestUID == 2)
        {
            if (um.CheckUpgradeStackSize(0) > 0)
                UpdateQuest(2, 1, 0);
        }
        else if (activeQuestUID == 5)
            mm.CountMobs(true);
        else if (activeQuestUID == QuestType.HoldGold)
            allQuests[_id].progress = Mathf.Clamp(Currency.gold, 0, allQuests[_id].goal);
        else if (activeQuestUID == 11)
            mm.CalculateDps();
        else if (activeQuestUID == 12 && um.CheckUpgradeStackSize(4) > 0)
            UpdateQuest(12, 1, 0);
        
        titleText.text = allQuests[_id].questName;
        descText.text = allQuests[_id].desc;
        progressText.text = allQuests[_id].progress + " / " + allQuests[_id].goal;
        // Shows a 1-based position, e.g. index 2 gives "3 / 14".
        numText.text = _id+1 + " / " + allQuests.Count;
        progressImage.fillAmount = SetFillBar(_id);
        // Monster rewards are shown one level above rewardAmount, so 0 reads as Level 1.
        if (allQuests[_id].rewardType == RewardType.Monster)
            rewardText.text = "Level " + (allQuests[_id].rewardAmount + 1) + " " + allQuests[_id].rewardType;
        else rewardText.text = allQuests[_id].rewardAmount + " " + allQuests[_id].rewardType;

        // Progress set by the checks above or loaded from a save may already meet the goal, so the
        // quest becomes claimable at once.
        if (allQuests[_id].progress >= allQuests[_id].goal)
        {
            questNotification.SetActive(true);
            claimButton.interactable = true;
        }
    }

    /// <summary>
    /// Fraction for the progress bar, e.g. 25 of 50 gives 0.5.
    /// </summary>
    float SetFillBar(int _id) => allQuests[_id].progress / allQuests[_id].goal;

    #region Serialize Data
    private void OnApplicationQuit() => Save_Quests();

    public void Save_Quests()
    {
        // The whole allQuests list is written, names and goals included, though loading takes only
        // progress and completion from it.
        IO.Save(new QuestData()
        {
            myQuests_data = allQuests,
        }, "quest_data.bin");
    }

    void Load_Quests()
    {
        QuestData data = IO.Load<QuestData>("quest_data.bin");
        myQuests = data.myQuests_data;

        for (int i = 0; i < allQuests.Count; i++)
        {
            for (int x = 0; x < myQuests.Count; x++)
            {
                if (allQuests[i].uid == myQuests[x].uid)
                {
                    // Entries with zero progress are skipped, keeping the values set by
                    // CreateQuest.
                    if (myQuests[x].progress != 0)
                    {
                        allQuests[i].progress = myQuests[x].progress;
                        allQuests[i].completed = myQuests[x].completed;
                    }
                    break;
                }
            }
        }
    }
    #endregion
}
