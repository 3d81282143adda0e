/*
 * Runs a 20-day reward track. Awake loads the saved index and last claim time before Start builds
 * the reward list and its tiles, so the earned and current-day marks use the loaded index.
 * RewardCheck enables the claim button once a full day has passed since the last claim,
 * ClaimReward pays the current reward and advances the index, and both values are saved to
 * reward_data.bin on quit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour
{
    MonsterManager mm;
    MenuManager menu;
    SpriteManager spriteManager;

    [SerializeField] GameObject notificationReward;
    [SerializeField] GameObject rewardPrefab;
    [SerializeField] GameObject dailyRewardPanel;
    [SerializeField] Transform rewardPanel;
    [SerializeField] Button rewardButton;
    [SerializeField] Text timerText;

    /// <summary>
    /// Index of the next reward to claim, 0 to 19, which wraps back to 0 after the last one.
    /// </summary>
    int rewardNum;
        
    List<DailyRewards> dailyRewards = new List<DailyRewards>();
            
    /// <summary>
    /// Time of the last claim; without a save it stays at DateTime's minimum, so the first check
    /// finds many days elapsed and enables the claim.
    /// </summary>
    DateTime lastDate;
    float timeReward;

    private void Awake()
    {
        mm = GetComponent<MonsterManager>();
        menu = GetComponent<MenuManager>();
        spriteManager = GetComponent<SpriteManager>();

        if (IO.FileExist("reward_data.bin"))
            Load_Rewards();
    }

    private void Start()
    {
        // Arguments are id, amount, reward id and type; each block of five gives monster ids 0 to
        // 3 and then a growing gold amount.
        CreateReward(0, 1, 0, RewardType.Monster);
        CreateReward(1, 1, 1, RewardType.Monster);
        CreateReward(2, 1, 2, RewardType.Monster);
        CreateReward(3, 1, 3, RewardType.Monster);
        CreateReward(4, 1000, 0, RewardType.Gold);

        CreateReward(5, 1, 0, RewardType.Monster);
        CreateReward(6, 1, 1, RewardType.Monster);
        CreateReward(7, 1, 2, RewardType.Monster);
        CreateReward(8, 1, 3, RewardType.Monster);
        CreateReward(9, 5000, 0, RewardType.Gold);

        CreateReward(10, 1, 0, RewardType.Monster);
        CreateReward(11, 1, 1, RewardType.Monster);
        CreateReward(12, 1, 2, RewardType.Monster);
        CreateReward(13, 1, 3, RewardType.Monster);
        CreateReward(14, 10000, 0, RewardType.Gold);

        CreateReward(15, 1, 0, RewardType.Monster);
        CreateReward(16, 1, 1, RewardType.Monster);
        CreateReward(17, 1, 2, RewardType.Monster);
        CreateReward(18, 1, 3, RewardType.Monster);
        CreateReward(19, 25000, 0, RewardType.Gold);

        RewardCheck();        
        PopulateRewards();
    }

    private void CreateReward(int _id, int _amount, int _rewardId, RewardType _rewardType)
    {        
        DailyRewards reward = new DailyRewards();
        reward.id = _id;
        reward.amount = _amount;
        reward.rewardId = _rewardId;
        reward.rewardType = _rewardType;
        dailyRewards.Add(reward);
    }

    void PopulateRewards()
    {
        for (int i = 0; i < dailyRewards.Count; i++)
        {
            Sprite sp = null;
            if (dailyRewards[i].rewardType == RewardType.Gold)
                sp = Resources.Load<Sprite>("Sprites/gold");
            else if (dailyRewards[i].rewardType == RewardType.Monster)
                sp = spriteManager.GetSprite(dailyRewards[i].rewardId, IconType.Monster);

            string amount = dailyRewards[i].amount.ToString();

            bool earned = false;
            // Days before the current index show a checkmark, and the current day gets an outline.
            if (i < rewardNum) //earned day
                earned = true;

            bool isDaily = false;
            if (i == rewardNum) //current day
                isDaily = true;

            // Tiles are created in list order, so child index i matches reward i, which
            // ClaimReward relies on.
            GameObject go = Instantiate(rewardPrefab, rewardPanel);
            go.GetComponent<DailyRewardObject>().Setup(sp, amount, earned, isDaily);
        }
    }

    void RewardCheck()
    {        
        DateTime now = DateTime.Now;
        TimeSpan ts = now.Subtract(lastDate);

        ToggleButton(false);

        // If the clock reads earlier than the last claim, the button stays disabled.
        if (now < lastDate)
            return;
        
        // Days counts whole days only, so 23 hours 59 minutes still leaves the claim closed.
        if (ts.Days >= 1)
        {
            ToggleButton(true);            
            notificationReward.SetActive(true);
        }
    }

    void ToggleButton(bool state)
    {
        rewardButton.interactable = state;
    }

    public void ClaimReward()
    {
        DailyRewards dr = dailyRewards[rewardNum];        
        if (dr.rewardType == RewardType.Gold)
            Currency.AddGold(dr.amount, true);
        else if (dr.rewardType == RewardType.Monster)
            mm.SpawnMob(dr.rewardId, Vector3.zero);

        lastDate = DateTime.Now;
        rewardPanel.GetChild(rewardNum).GetComponent<DailyRewardObject>().SetEarned(true);
        rewardNum++;
        if (rewardNum >= dailyRewards.Count)
            rewardNum = 0;

        ToggleButton(false);
        ToggleDailyReward(false);          
        notificationReward.SetActive(false);
    }

    string Timer()
    {        
        DateTime now = DateTime.Now;
        TimeSpan ts = now.Subtract(lastDate);
        // Seconds left of a 24-hour wait; a claim 20 hours ago leaves 86400 − 72000 = 14400, and
        // an overdue claim shows zeros.
        timeReward = 86400 - (float)ts.TotalSeconds;        
        if (timeReward > 0)
            return NumberFormat.FormatTime(timeReward);
        return "00:00:00";
    }

    public void ToggleDailyReward(bool show)
    {
        menu.ClosePanel();       
        // The claim state is rechecked each time the panel is toggled, so an open panel reflects
        // the current time.
        RewardCheck();
        dailyRewardPanel.SetActive(show);
        if (show)
            timerText.text = "Next Reward: " + Timer();        
    }

    void OnApplicationQuit()
    {
        Save_Rewards();
    }

    public void Save_Rewards()
    {
        DailyRewardsData rd = new DailyRewardsData();       
        rd.rewardNum_data = rewardNum;
        rd.lastDate_data = lastDate;
        IO.Save(rd, "reward_data.bin");
    }

    void Load_Rewards()
    {
        DailyRewardsData rd = IO.Load<DailyRewardsData>("reward_data.bin");
        rewardNum = rd.rewardNum_data;
        lastDate = rd.lastDate_data;
    }
}

[System.Serializable]
public class DailyRewards
{
    public int id;
    public int amount;
    public int rewardId;    
    public RewardType rewardType;
}

[System.Serializable]
public class DailyRewardsData
{
    public int rewardNum_data;    
    public DateTime lastDate_data;
}
