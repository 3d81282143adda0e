/*
 * Tests pin down the game's rules from outside: each test changes state on the shared Player,
 * Boss, Currency and manager objects, or drives the scene through the inherited Run, Open, Gold
 * and Restart helpers, then asserts on values and UI text. Script steps such as "click", "tap",
 * "wait" and "quit" run in the order given. Save files written with IO.Save before Restart set the
 * state the next session loads. Several tests rely on defaults, such as boss health 50 and a crate
 * timer of 60, so they expect a fresh game for each test.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : Game
{
    [Fact]
    public void Boss_HealthRewardAndLevelRecordScaleByLevelAndStage()
    {
        // A fresh game starts at stage 1 of level 1 with a 50-health boss.
        Assert.Equal(50, Boss.maxHealth);
        for (int stage = 1; stage <= 10; stage++)
        {
            // The reward is 10 times the stage, so ten kills pay 10 + 20 + … + 100 = 550 gold.
            Assert.Equal(10 * stage, Boss.BossReward());
            if (stage == 5)
                Assert.Equal(65, Boss.maxHealth);
            if (stage == 10)
                Assert.Equal(180, Boss.maxHealth);
            Boss.TakeDamage(Boss.curHealth, false, false);
        }
        Assert.Equal(550, Currency.gold);
        Assert.Equal(new[] { 1, 10 }, Player.highestLevel);
        // After stage 10 the level advances, and level 2 stage 1 starts with 96 health.
        Assert.Equal(96, Boss.maxHealth);
        Boss.TakeDamage(Boss.curHealth, false, false);
        Boss.TakeDamage(Boss.curHealth, false, false);
        // Two more kills reach level 2 stage 3, which is expected to pay 130 and to record {2, 2}
        // as the highest level.
        Assert.Equal(130, Boss.BossReward());
        Assert.Equal(new[] { 2, 2 }, Player.highestLevel);
    }

    [Fact]
    public void ClickDamage_AppliesBoostThenPowerThenCrit()
    {
        Player.power = 50;
        Player.AddClickValues(0, 100, 0);
        Manager<BoostManager>().SetDamageBoostTime(60);
        Run("tap StageBoss");
        // With power 50, the added click value and an active boost, one tap should take 3.6 off
        // the boss, checked to three decimals; red floating text is expected.
        Assert.Equal(50 - 3.6f, Boss.curHealth, 3);
        Assert.Equal(Color.red, Get<Text>("FloatingDamageText").color);
    }

    [Fact]
    public void Prices_GrowPerPurchaseAndEachBuyChargesTheShownPrice()
    {
        Open("Shop");
        Gold(1e6f);
        for (int i = 0; i < 3; i++)
            Run("click " + Shop(1));
        // Three purchases of Shop(1) cost 25, 30 and 36, and the fourth is shown as 43.
        Assert.Equal("43", Text(Shop(1) + "/Price"));
        Open("Upgrades");
        Run("click " + Upgrade(5));
        for (int i = 0; i < 3; i++)
            Run("click " + Upgrade(6));
        Assert.Equal("400K", Text(Upgrade(6) + "/Price"));
        // One Upgrade(5) costs 2500 and three Upgrade(6) purchases total 350000; the ±1 range
        // absorbs float rounding near one million.
        Assert.InRange(Currency.gold, 1e6f - 25 - 30 - 36 - 2500 - 350000 - 1, 1e6f - 25 - 30 - 36 - 2500 - 350000 + 1);
    }

    [Fact]
    public void Upgrades_LockedRowsRefuseAndMaxedRowsStop()
    {
        Open("Upgrades");
        Gold(20000);
        // Upgrade(7) is locked at first, so the click changes neither the crate timer nor the
        // gold.
        Run("click " + Upgrade(7));
        Assert.Equal(60, Player.crateTimer);
        Assert.Equal(20000, Currency.gold);
        Run("click " + Upgrade(5));
        // Buying Upgrade(5) unlocks Upgrade(7), whose row then shows 0 of 50 bought.
        Assert.Equal("0 / 50", Text(Upgrade(7) + "/Quantity"));
        Run("click " + Upgrade(4), "click " + Upgrade(4));
        // Upgrade(4) has one level, so only the first of two clicks charges its 5000.
        Assert.Equal(20000 - 2500 - 5000, Currency.gold);
        Assert.Equal("1 / 1", Text(Upgrade(4) + "/Quantity"));
    }

    [Fact]
    public void Quests_OnlyTheActiveQuestProgressesAndRewardsArePaid()
    {
        Open("Shop");
        Gold(1000);
        Run("click " + Shop(1));
        Quest quest = Manager<Quest>();
        quest.UpdateQuest(QuestType.ClickBoss, 50, 0);
        Run("click Canvas/UI/Quest/ClaimButton");
        // The purchase before the quest began and the ClickBoss progress both leave this quest at
        // 0 of 3, and claiming early pays nothing.
        Assert.Equal("0 / 3", Text("Canvas/UI/Quest/Progress"));
        for (int i = 0; i < 3; i++)
            Run("click " + Shop(1));
        Assert.True(Find("Canvas/UI/Quest/Notification").activeSelf);
        float gold = Currency.gold;
        Run("click Canvas/UI/Quest/ClaimButton");
        // Three purchases complete the quest, so the claim pays 50 gold and moves on to a quest
        // whose reward is a level 2 monster.
        Assert.Equal(gold + 50, Currency.gold);
        Assert.Equal("Level 2 Monster", Text("Canvas/UI/Quest/Reward"));
        Run("tap Mobs/mob1", "click Canvas/UI/Tooltip/SellButton", "click Canvas/UI/Quest/ClaimButton");
        // Selling mob1 frees a slot, so claiming that quest puts mob2 on the field.
        Assert.Contains("mob2", Field());
        Assert.Equal("Strong Click", Text("Canvas/UI/Quest/Title"));
    }

    [Fact]
    public void Achievements_TiersCarryProgressAndCountTowardTheTotal()
    {
        Gold(1e6f);
        Gold(9e6f);
        string row = "Canvas/UI/AchievementPanel/Content/Achievement(Clone)[6]/";
        Assert.Equal("Millionaire III", Text(row + "Name"));
        // The two grants total 10M, which the sixth row shows against the 25M goal of its third
        // tier.
        Assert.Equal("10M / 25M", Text(row + "Progress"));
        Assert.Equal("2 / 10", Text(row + "StarCount"));
        // Earlier tiers count as completed stars, both in the row and in the total across all
        // achievements.
        Assert.Equal("3 / 101", Text("Canvas/UI/AchievementPanel/Total"));
    }

    [Fact]
    public void DailyReward_LockedWithinADayAndTheCycleRestartsAfterDayTwenty()
    {
        IO.Save(new DailyRewardsData { rewardNum_data = 19, lastDate_data = DateTime.Now.AddHours(-23) }, "reward_data.bin");
        Restart();
        // A claim 23 hours ago leaves the button disabled.
        Assert.False(Get<Button>("Canvas/UI/DailyRewardPanel/ClaimButton").interactable);

        IO.Save(new DailyRewardsData { rewardNum_data = 19, lastDate_data = DateTime.Now.AddDays(-2) }, "reward_data.bin");
        Restart();
        Open("Daily");
        Run("click Canvas/UI/DailyRewardPanel/ClaimButton");
        // Reward number 19 claimed two days ago makes the last reward in the cycle claimable; it
        // pays 25000.
        Assert.Equal(25000, Currency.gold);
        Run("quit");
        Restart();
        // After that claim and a restart, the first reward is highlighted again and the last one
        // is unchecked.
        Assert.True(Get<Outline>("Canvas/UI/DailyRewardPanel/Rewards/DailyReward(Clone)[1]").enabled);
        Assert.False(Find("Canvas/UI/DailyRewardPanel/Rewards/DailyReward(Clone)[20]/Checkmark").activeSelf);
    }

    [Fact]
    public void Prestige_PowerIsTheRootOfScaledDamageAndDeclineKeepsIt()
    {
        Player.power = 15;
        Player.totalDamage = 4e6f;
        Open("Prestige");
        Run("click Canvas/UI/PrestigePanel/PrestigeButton", "click Canvas/UI/Confirms/Decline");
        Assert.False(Find("Canvas/UI/Confirms").activeSelf);
        // Declining closes the confirm panel and leaves power at 15.
        Assert.Equal(15, Player.power);
        Open("Prestige");
        Run("click Canvas/UI/PrestigePanel/PrestigeButton", "click Canvas/UI/Confirms/Accept");
        // Accepting with 4e6 total damage sets power to 20 and counts one prestige.
        Assert.Equal(20, Player.power);
        Assert.Equal(1, Player.totalPrestiges);
    }

    [Fact]
    public void Offline_BoostDoublesItsShareAndTheTimeIsCapped()
    {
        BoostManager bm = Manager<BoostManager>();
        bm.SetDamageBoostTime(4);
        // With 4 s of boost over 10 s away, 4 of the 10 s are doubled: 100 × (1 + 4/10) = 140.
        Assert.Equal(140, bm.GetOfflineDamageBoost(100, 10), 3);
        bm.SetDamageBoostTime(20);
        Assert.Equal(200, bm.GetOfflineDamageBoost(100, 10), 3);
        Assert.Equal(200, bm.GetOfflineDamageBoost(100, 10), 3);
        // Each call uses up boost time: 20 s covers the first 10 s span, the next 10 s cover the
        // second, and the third call gets no boost and returns 100.
        Assert.Equal(100, bm.GetOfflineDamageBoost(100, 10), 3);

        Manager<MonsterManager>().SpawnMob(0, Vector3.zero);
        Run("quit");
        IO.Save(new OfflineData { quitTime_data = DateTime.Now.AddHours(-10) }, "offline_data.bin");
        Restart();
        Run("wait 0.1");
        // Ten hours away is shown capped at four hours.
        Assert.Equal("Time away: 04:00:00", Text("Canvas/UI/OfflinePanel/TimeText"));
        Run("click Canvas/UI/OfflinePanel/CloseButton");
        Assert.False(Find("Canvas/UI/OfflinePanel").activeSelf);

        // A boost longer than the cap runs out over the whole time away.
        bm = Manager<BoostManager>();
        bm.SetDamageBoostTime(5 * 3600);
        Run("quit");
        IO.Save(new OfflineData { quitTime_data = DateTime.Now.AddHours(-10) }, "offline_data.bin");
        Restart();
        Run("wait 0.1");
        Assert.Equal("00:00:00", Text("Canvas/UI/Header/BoostTime"));
    }

    [Fact]
    public void Merge_OnContactOnlyWithAutoMergerAndNeverAtTheLastLevel()
    {
        MonsterManager mm = Manager<MonsterManager>();
        mm.SpawnMob(0, Vector3.zero);
        mm.SpawnMob(0, Vector3.zero);
        Run("wait 0.1");
        // Without the auto merger, two level-0 mobs at the same point stay separate.
        Assert.Equal(new[] { "mob1", "mob1" }, Field());

        Player.autoMerge = true;
        mm.SpawnMob(0, Vector3.zero);
        mm.SpawnMob(7, new Vector3(3, 0, 0));
        mm.SpawnMob(7, new Vector3(3, 0, 0));
        Run("wait 0.1");
        // With it, the new level-0 mob merges with one mob1 into a mob2, while the two mob8s, the
        // last level, never merge.
        Assert.Equal(new[] { "mob1", "mob8", "mob8", "mob2" }, Field());
    }

    [Fact]
    public void FullField_LocksTheCratesUntilASlotIsFree()
    {
        Player.MonsterCrateValues(true, 0, 0);
        MonsterManager mm = Manager<MonsterManager>();
        for (int i = 0; i < 10; i++)
            mm.SpawnMob(0, new Vector3(i - 4.5f, 0, 2));
        Run("wait 61");
        Assert.DoesNotContain("Crate", Field());
        // Ten mobs fill the field, so after the 60 s timer no crate appears and the crate bar is
        // not white.
        Assert.NotEqual(Color.white, Get<Image>("Canvas/UI/Header/CrateBar").color);

        Run("tap Mobs/mob1", "click Canvas/UI/Tooltip/SellButton", "wait 0.1");
        Assert.Contains("Crate", Field());
        // Selling one mob frees a slot; the waiting crate takes it and the field holds 10 things
        // again.
        Assert.Equal(10, Field().Length);
    }

    [Fact]
    public void Projectiles_SoundByTypeAndTheBoostDoublesTheirDamage()
    {
        Manager<BoostManager>().SetDamageBoostTime(60);
        Manager<MonsterManager>().SpawnMob(2, Vector3.zero);
        Until(() => Boss.curHealth < 50, 7);
        Assert.Equal("Shoot3", LastSound);
        // The mob from index 2 fires "Shoot3" shots, and under the boost the first hit takes 16
        // from the 50-health boss.
        Assert.Equal(34, Boss.curHealth);
        Manager<MonsterManager>().SpawnMob(1, Vector3.zero);
        Until(() => LastSound == "Shoot2", 7);
        Assert.Equal("Shoot2", LastSound);
    }

    [Fact]
    public void Coin_VanishesAfterTenSeconds()
    {
        // Waits up to 121 s for a pooled coin to become active.
        Until(() => Find("Pools/Coin").transform.childCount > 0 && Find("Pools/Coin/Coin").activeSelf, 121);
        Run("wait 9.9");
        Assert.True(Find("Pools/Coin/Coin").activeSelf);
        Run("wait 0.2");
        // The coin is still active at 9.9 s and inactive by 10.1 s.
        Assert.False(Find("Pools/Coin/Coin").activeSelf);
    }

    [Fact]
    public void NumberFormat_ShortNumbersAndClockTime()
    {
        // Values are truncated, not rounded: 999.9 prints as 999 and 1337 as 1.33K.
        Assert.Equal("999", NumberFormat.FormatNumber(999.9f));
        Assert.Equal("1K", NumberFormat.FormatNumber(1000));
        Assert.Equal("1.33K", NumberFormat.FormatNumber(1337));
        // 999999 stays in thousands as 999.99K rather than rounding up to 1M.
        Assert.Equal("999.99K", NumberFormat.FormatNumber(999999));
        Assert.Equal("2.5M", NumberFormat.FormatNumber(2.5e6f));
        Assert.Equal("10B", NumberFormat.FormatNumber(1e10f));
        Assert.Equal("00:00:00", NumberFormat.FormatTime(0));
        // Fractional seconds are dropped, and hours do not wrap at 24.
        Assert.Equal("01:01:01", NumberFormat.FormatTime(3661.7f));
        Assert.Equal("25:00:00", NumberFormat.FormatTime(90000));
    }
}
