/*
 * Runs one xUnit test per game feature against the whole program, each on the Game base class,
 * which gives it a fresh save folder, seeded randomness, zero gold and a started program, and
 * afterwards requires that the engine logged no errors. The tests act through text commands such
 * as tap, click, hold, drag, slide, wait and quit sent by Run, step frames with Until, and read
 * results back from scene objects found by path. Tests that quit and call Restart start the
 * program again on the same folder, so they check what was saved. All share static engine and
 * input state, which is why the assembly runs tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job in JOBS.md, run from the start.</summary>
public class JobTests : Game
{
    [Fact]
    public void Splash_FillsItsBarAndLoadsMain()
    {
        // Output still holds what the start printed in the constructor, since only Run clears it,
        // so these lines check the splash and scene switch that ran before the test body.
        Assert.Contains("splash: 100%", Output);
        Assert.Contains("scene: main", Output);
        Run("scene splash");
        Assert.Equal(0, Get<Image>("Canvas/Splash/LoadBar").fillAmount);
    }

    [Fact]
    public void TapBoss_DealsClickDamageWithTextBarNumberSoundAndMark()
    {
        // The boss starts at 50 health and one tap deals 1, so health is 49, the bar fills 49 / 50
        // = 0.98 and the floating text shows 1.
        Run("tap StageBoss");
        Assert.Equal(49, Boss.curHealth);
        Assert.Equal("49", Text("Canvas/UI/Boss/HealthBar/HealthText"));
        Assert.Equal(0.98f, Get<Image>("Canvas/UI/Boss/HealthBar/FillBar").fillAmount, 3);
        Assert.Equal("1", Text("FloatingDamageText"));
        Assert.Equal("Hit", LastSound);
        Assert.Equal(1, Get<Animation>("Canvas/UI/Utility/Mouse/MouseImage").timesPlayed);

        // One second of holding before any upgrade removes just 1 more health.
        Run("hold StageBoss 1");
        Assert.Equal(48, Boss.curHealth);
        Open("Upgrades");
        Gold(5000);
        // After row 4 is bought with the added gold, the same one-second hold removes 3 health,
        // from 48 to 45.
        Run("click " + Upgrade(4), "hold StageBoss 1");
        Assert.Equal(45, Boss.curHealth);
    }

    [Fact]
    public void BossDies_PaysGoldAndMovesToTheNextStage()
    {
        // Fifty taps of 1 damage empty the 50-health boss; its death pays 10 gold, moves to stage
        // 2 of level 1 with a 54-health boss and records highestLevel {1, 1}.
        for (int i = 0; i < 50; i++)
            Run("tap StageBoss");
        Assert.Equal(10, Currency.gold);
        Assert.Equal("+10", Text("Canvas/UI/Utility/CoinParent/FloatingCoinTextBoss"));
        Assert.Equal("Level: 1 : 2", Text("Canvas/UI/Boss/Stage/LevelText"));
        Assert.Equal("54", Text("Canvas/UI/Boss/HealthBar/HealthText"));
        Assert.Equal(new[] { 1, 1 }, Player.highestLevel);
        Assert.Contains("New Power", Text("Canvas/UI/PrestigePanel/Info"));
    }

    [Fact]
    public void MonsterShop_BuysWhenGoldCoversThePriceUntilTheFieldIsFull()
    {
        // The first click, with no gold, buys nothing; with 100 gold the monster costs 25, leaving
        // 75, and the row price rises to 30.
        Open("Shop");
        Run("click " + Shop(1));
        Assert.Empty(Field());
        Gold(100);
        Run("click " + Shop(1));
        Assert.Equal(75, Currency.gold);
        Assert.Equal("30", Text(Shop(1) + "/Price"));
        Assert.Equal(new[] { "mob1" }, Field());

        // Ten more clicks after the first purchase try to reach 11 monsters, but the field stops
        // at 10 and row 2 reports no free slot.
        Gold(10000);
        for (int i = 0; i < 10; i++)
            Run("click " + Shop(1));
        Assert.Equal(10, Field().Length);
        Assert.Equal("<color=red>No free slot</color>", Text(Shop(2) + "/Quantity"));
    }

    [Fact]
    public void Monsters_ShootTheBoss()
    {
        Open("Shop");
        Gold(25);
        Run("click " + Shop(1));
        // Until gives the monster up to 7 seconds, 420 frames, to put a first shot in the
        // projectile pool, then up to 2 more for it to land; one hit takes exactly 1 health.
        Until(() => Find("Pools/Projectile01").transform.childCount > 0, 7);
        Assert.Equal("Shoot1", LastSound);
        Until(() => Boss.curHealth < 50, 2);
        Assert.Equal(49, Boss.curHealth);
    }

    [Fact]
    public void Monsters_WalkTheFieldAndCanBeDragged()
    {
        Open("Shop");
        Gold(25);
        Run("click " + Shop(1));
        Until(() => Find("Pools/Projectile01").transform.childCount > 0, 7);
        // The spot of the first shot is the reference: 6 seconds later the monster has moved but
        // is still inside x -5..5 and z -3..3.
        Vector3 shotFrom = Find("Mobs/mob1").transform.position;
        Run("wait 6");
        Vector3 pos = Find("Mobs/mob1").transform.position;
        Assert.NotEqual(shotFrom, pos);
        Assert.InRange(pos.x, -5, 5);
        Assert.InRange(pos.z, -3, 3);

        Run("drag Mobs/mob1 3 -1");
        Assert.True(Vector3.Distance(new Vector3(3, 0, -1), Find("Mobs/mob1").transform.position) < 0.1f);
        Assert.False(Get<Movement>("Mobs/mob1").isDragged);

        // A finger lifted over the UI ends its drag too.
        Input.touchCount = 1;
        Input.mousePosition = Camera.main.WorldToScreenPoint(Find("Mobs/mob1").transform.position);
        Input.SetMouseButton(true);
        Engine.Step(Commands.Frame);
        Assert.True(Get<Movement>("Mobs/mob1").isDragged);
        // While pointerOverUI is set, EventSystem reports the pointer over the UI as the button is
        // released; both flags are reset afterwards so later frames and tests see neither.
        EventSystem.pointerOverUI = true;
        Input.SetMouseButton(false);
        Engine.Step(Commands.Frame);
        EventSystem.pointerOverUI = false;
        Input.touchCount = 0;
        Assert.False(Get<Movement>("Mobs/mob1").isDragged);
    }

    [Fact]
    public void Merge_TwoDraggedTogetherBecomeOneOfTheNextLevel()
    {
        Open("Shop");
        Gold(100);
        Run("click " + Shop(1), "click " + Shop(1), "drag Mobs/mob1 3 1");
        Assert.Equal(new[] { "mob1", "mob1" }, Field());
        // still is 1 if the mob1 found without an index sits at the origin, else 2; the other
        // index, 3 - still, is the dragged copy and is tapped first, then the undragged one is
        // dragged onto it at (3, 1) so the two merge.
        int still = Find("Mobs/mob1").transform.position == Vector3.zero ? 1 : 2;
        Run("tap Mobs/mob1[" + (3 - still) + "]", "drag Mobs/mob1[" + still + "] 3 1");
        Assert.Equal(new[] { "mob2" }, Field());
        Assert.False(Find("Canvas/UI/Tooltip").activeSelf);
        Assert.Equal("Merge", LastSound);
        Assert.Equal("1 / 10", Text("Canvas/UI/AchievementPanel/Content/Achievement(Clone)[7]/Progress"));
    }

    [Fact]
    public void TapMonster_ShowsRingAndTooltipAndSellsIt()
    {
        Open("Shop");
        Gold(25);
        Run("click " + Shop(1), "tap Mobs/mob1");
        Assert.True(Find("Ring").activeSelf);
        Assert.Equal("Blob", Text("Canvas/UI/Tooltip/Name"));
        // Tapping empty ground at (4, -2) closes the tooltip; the close button also hides the
        // ring.
        Run("tap 4 -2");
        Assert.False(Find("Canvas/UI/Tooltip").activeSelf);

        Run("tap Mobs/mob1", "click Canvas/UI/Tooltip/CloseButton");
        Assert.False(Find("Ring").activeSelf);

        // Selling refunds the full 25 paid, so gold goes from 0 back to 25.
        Run("tap Mobs/mob1", "click Canvas/UI/Tooltip/SellButton");
        Assert.Empty(Field());
        Assert.Equal(25, Currency.gold);
    }

    [Fact]
    public void Upgrades_EachTakesEffect()
    {
        Open("Upgrades");
        Gold(1e7f);
        // Row 6 starts locked, so this click buys nothing; the loop then clicks rows 1 to 11 once
        // each in order, and the asserts read the state after those clicks.
        Run("click " + Upgrade(6));
        Assert.Equal("<color=red>Locked</color>", Text(Upgrade(6) + "/Quantity"));
        for (int row = 1; row <= 11; row++)
            Run("click " + Upgrade(row));
        PlayerData pd = Player;
        Assert.Equal(2, pd.ClickDmg);
        Assert.Equal(1, pd.CritChance);
        Assert.Equal(1.4f, pd.CritMulti, 3);
        Assert.True(pd.holdToClick);
        Assert.True(Manager<CrateManager>().enabled);
        Assert.Equal(1, pd.crateMobId);
        Assert.Equal(59, pd.crateTimer);
        Assert.True(pd.autoMerge);
        Assert.Equal(1, Manager<MonsterManager>().mobSlots);
        Assert.Equal(18000, pd.offlineTime);
        Assert.Equal(0.5f, pd.offlineEffectiveness);
        // Row 1 now costs 52, and row 4 allows a single purchase and shows MAX.
        Assert.Equal("52", Text(Upgrade(1) + "/Price"));
        Assert.Equal("<color=orange>MAX</color>", Text(Upgrade(4) + "/Price"));
    }

    [Fact]
    public void Crates_SpawnOnceUnlockedAndOpenIntoAMonster()
    {
        Open("Upgrades");
        Gold(2500);
        // 2500 gold buys row 5, and 61 seconds of waiting bring one crate, which a tap turns into
        // a mob1.
        Run("click " + Upgrade(5), "wait 61");
        Assert.Equal(new[] { "Crate" }, Field());
        Run("tap Mobs/Crate");
        Assert.Equal(new[] { "mob1" }, Field());
    }

    [Fact]
    public void Coins_AppearAndTapLootsGold()
    {
        // Coins appear in the Coin pool on their own; the test waits up to 121 seconds, 7260
        // frames, for an active one, and its loot is 1 to 9 gold.
        Until(() => Find("Pools/Coin").transform.childCount > 0 && Find("Pools/Coin/Coin").activeSelf, 121);
        Run("tap Pools/Coin/Coin");
        Assert.InRange(Currency.gold, 1, 9);
        Assert.False(Find("Pools/Coin/Coin").activeSelf);
        Assert.Equal("+" + Currency.gold, Text("Canvas/UI/Utility/CoinParent/FloatingCoinText"));
    }

    [Fact]
    public void Quests_ProgressClaimAndTab()
    {
        for (int i = 0; i < 50; i++)
            Run("tap StageBoss");
        Assert.Equal("50 / 50", Text("Canvas/UI/Quest/Progress"));
        Run("click Canvas/UI/Quest/ClaimButton");
        // Claiming the finished quest adds 50 to the boss's 10 gold, making 60, and quest 2 of 14
        // begins.
        Assert.Equal(60, Currency.gold);
        Assert.Equal("Tripple Monster", Text("Canvas/UI/Quest/Title"));
        Assert.Equal("2 / 14", Text("Canvas/UI/Quest/Number"));

        // The tab turns the quest panel's Open animator parameter on, and a second click turns it
        // off.
        Run("click Canvas/UI/Quest/Tab");
        Assert.Equal(true, Get<Animator>("Canvas/UI/Quest").parameters["Open"]);
        Run("click Canvas/UI/Quest/Tab");
        Assert.Equal(false, Get<Animator>("Canvas/UI/Quest").parameters["Open"]);
    }

    [Fact]
    public void Achievements_EarnATierWithNotificationAndTotal()
    {
        // One tier is already earned at the start; a million gold earns Millionaire I, moving row
        // 6 to Millionaire II and the total to 2 / 101.
        Assert.Equal("1 / 101", Text("Canvas/UI/AchievementPanel/Total"));
        Gold(1e6f);
        Assert.Equal("Millionaire I", Text("Canvas/UI/Utility/Notifications/AchievementNotification(Clone)[2]/Name"));
        string row = "Canvas/UI/AchievementPanel/Content/Achievement(Clone)[6]/";
        Assert.Equal("Millionaire II", Text(row + "Name"));
        Assert.Equal("1M / 10M", Text(row + "Progress"));
        Assert.Equal("1 / 10", Text(row + "StarCount"));
        Assert.Equal("2 / 101", Text("Canvas/UI/AchievementPanel/Total"));
        Run("wait 3.5");
        Assert.Equal(0, Find("Canvas/UI/Utility/Notifications").transform.childCount);
    }

    [Fact]
    public void DailyReward_OneClaimADay()
    {
        Open("Daily");
        Assert.True(Find("Canvas/UI/Menu/Daily/Notification").activeSelf);
        Run("click Canvas/UI/DailyRewardPanel/ClaimButton");
        Assert.Equal(new[] { "mob1" }, Field());
        Assert.True(Find("Canvas/UI/DailyRewardPanel/Rewards/DailyReward(Clone)/Checkmark").activeSelf);
        Open("Daily");
        Assert.StartsWith("Next Reward: 2", Text("Canvas/UI/DailyRewardPanel/Timer"));

        // The claim outlives a quit and a restart on the same folder: the claim button stays
        // disabled.
        Run("quit");
        Restart();
        Assert.False(Get<Button>("Canvas/UI/DailyRewardPanel/ClaimButton").interactable);
    }

    [Fact]
    public void Prestige_AndHardReset_BehindAConfirmation()
    {
        // 1e6 total damage plus row 9, bought with 20500 gold, sets up a prestige worth 10 power;
        // accepting it clears gold, the stage and the slots.
        Player.totalDamage = 1e6f;
        Gold(20500);
        Open("Upgrades");
        Run("click " + Upgrade(9));
        Open("Prestige");
        Run("click Canvas/UI/PrestigePanel/PrestigeButton");
        Assert.Equal("Do you really want to prestige?", Text("Canvas/UI/Confirms/Info"));
        Run("click Canvas/UI/Confirms/Accept");
        Assert.Equal(10, Player.power);
        Assert.Equal(0, Currency.gold);
        Assert.Equal("Level: 1 : 1", Text("Canvas/UI/Boss/Stage/LevelText"));
        Assert.Equal(0, Manager<MonsterManager>().mobSlots);

        Open("Prestige");
        // A hard reset, also confirmed, sets power to 0 and deletes every file in the save folder.
        Run("click Canvas/UI/PrestigePanel/HardResetButton", "click Canvas/UI/Confirms/Accept");
        Assert.Equal(0, Player.power);
        Assert.Empty(Directory.GetFiles(save));
    }

    [Fact]
    public void AdBoost_DoublesDamageForAnHourStacksAndIsKept()
    {
        // Game sets the ad result to Finished, so accepting counts as a watched ad; one second
        // later damage is doubled and the timer shows just under an hour.
        Run("click Canvas/UI/Menu/Boost", "click Canvas/UI/Confirms/Accept", "wait 1");
        Assert.Equal(2, Manager<BoostManager>().GetDamageBoost());
        Assert.StartsWith("00:59:5", Text("Canvas/UI/Header/BoostTime"));
        // A second boost adds another hour, and after quit and restart the timer reads just under
        // two hours.
        Run("click Canvas/UI/Menu/Boost", "click Canvas/UI/Confirms/Accept", "quit");
        Restart();
        Run("wait 1");
        Assert.StartsWith("01:59:5", Text("Canvas/UI/Header/BoostTime"));
    }

    [Fact]
    public void OfflineProduction_PaysForTheTimeAwayAndTheAdDoublesIt()
    {
        Open("Shop");
        Gold(100);
        Run("click " + Shop(1), "click " + Shop(1), "quit");
        // Rewriting offline_data.bin after the quit dates the last quit an hour back, so the
        // restart pays gold for 01:00:00 from the two monsters and takes the boss past level 1.
        IO.Save(new OfflineData { quitTime_data = DateTime.Now.AddHours(-1) }, "offline_data.bin");
        Restart();
        Run("wait 0.1");
        Assert.Equal("Time away: 01:00:00", Text("Canvas/UI/OfflinePanel/TimeText"));
        float earned = Manager<OfflineProduction>().newGold;
        Assert.True(earned > 0);
        Assert.Equal("+" + NumberFormat.FormatNumber(earned), Text("Canvas/UI/OfflinePanel/GoldText"));
        Assert.True(Boss.curLevel > 1);

        float gold = Currency.gold;
        // Accepting the ad closes the panel and pays the same sum again, so gold rises by exactly
        // newGold.
        Run("click Canvas/UI/OfflinePanel/AdButton", "click Canvas/UI/Confirms/Accept");
        Assert.False(Find("Canvas/UI/OfflinePanel").activeSelf);
        Assert.Equal(gold + earned, Currency.gold);
    }

    [Fact]
    public void Settings_VolumeMuteBatterySleepBurnInGraphicsQuitAndUrl()
    {
        // Music at 0 disables its source and ticks the mute box; 0.4 turns it back on.
        Run("slide Canvas/UI/SettingsPanel/MusicSlider 0");
        Assert.False(Get<AudioSource>("Managers/Music").enabled);
        Assert.True(Get<Image>("Canvas/UI/SettingsPanel/MuteMusic/Checkmark").enabled);
        Run("slide Canvas/UI/SettingsPanel/MusicSlider 0.4");
        Assert.True(Get<AudioSource>("Managers/Music").enabled);

        Open("Settings");
        Run("click Canvas/UI/SettingsPanel/MuteMusic", "click Canvas/UI/SettingsPanel/MuteEffects");
        Assert.False(Get<AudioSource>("Managers/Music").enabled);
        Assert.False(Get<AudioSource>("Managers/Effects").enabled);
        Run("click Canvas/UI/SettingsPanel/BatterySave", "click Canvas/UI/SettingsPanel/ScreenSleep");
        // Battery save sets 60 frames per second, and the sleep toggle hands sleep back to the
        // system, shown as OFF.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
        Assert.Equal("OFF", Text("Canvas/UI/SettingsPanel/ScreenSleepText"));

        // The burn-in overlay takes the slider value, 0.3, as its alpha, and the BurnIn toggle
        // hides it.
        Run("slide Canvas/UI/SettingsPanel/BurnInSlider 0.3");
        Assert.True(Get<Image>("Canvas/BurnInOverlay").enabled);
        Assert.Equal(0.3f, Get<Image>("Canvas/BurnInOverlay").color.a, 3);
        Run("click Canvas/UI/SettingsPanel/BurnIn");
        Assert.False(Get<Image>("Canvas/BurnInOverlay").enabled);

        // One step up from the start setting gives Ultra, and one step down gives Very High,
        // quality level 4.
        Run("click Canvas/UI/SettingsPanel/GraphicsUp");
        Assert.Equal("Ultra", Text("Canvas/UI/SettingsPanel/GraphicsText"));
        Run("click Canvas/UI/SettingsPanel/GraphicsDown");
        Assert.Equal("Very High", Text("Canvas/UI/SettingsPanel/GraphicsText"));
        Assert.Equal(4, QualitySettings.GetQualityLevel());

        // Run returns what the click printed, which names the opened URL; Escape then asks to
        // quit, and accepting sets isQuitting.
        Assert.Contains("Opened URL: " + Scenes.Website, Run("click Canvas/UI/SettingsPanel/Website"));
        Run("key Escape");
        Assert.Equal("Do you really want to quit the game?", Text("Canvas/UI/Confirms/Info"));
        Run("click Canvas/UI/Confirms/Accept");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void SaveAndLoad_QuittingWritesEverySystemAndTheNextStartRestoresIt()
    {
        Gold(1000);
        Open("Shop");
        Run("click " + Shop(1));
        Open("Upgrades");
        Run("click " + Upgrade(1), "tap StageBoss");
        Open("Daily");
        Run("click Canvas/UI/DailyRewardPanel/ClaimButton", "slide Canvas/UI/SettingsPanel/EffectsSlider 0.2",
            "click Canvas/UI/Menu/Boost", "click Canvas/UI/Confirms/Accept");
        Open("Settings");
        Run("click Canvas/UI/SettingsPanel/GraphicsDown", "click Canvas/UI/SettingsPanel/GraphicsDown");
        float gold = Currency.gold, health = Boss.curHealth;
        Run("quit");
        // The quit leaves 12 save files, and the restart must bring back gold, boss health,
        // prices, upgrades, monsters, quest, claim, settings and boost.
        Assert.Equal(12, Directory.GetFiles(save).Length);

        Restart();
        Assert.Equal(gold, Currency.gold);
        Assert.Equal(health, Boss.curHealth, 0);
        Assert.Equal("30", Text(Shop(1) + "/Price"));
        Assert.Equal(Color.green, Get<Text>(Shop(1) + "/Price").color);
        Assert.True(Find("Canvas/UI/Menu/Shop/Notification").activeSelf);
        Assert.Equal("1 / 1000", Text(Upgrade(1) + "/Quantity"));
        Assert.Equal(2, Player.ClickDmg);
        Assert.Equal(1, Player.totalClicks);
        // One mob1 was bought and the other came from the daily reward.
        Assert.Equal(new[] { "mob1", "mob1" }, Field());
        Assert.Equal("1 / 50", Text("Canvas/UI/Quest/Progress"));
        Assert.False(Get<Button>("Canvas/UI/DailyRewardPanel/ClaimButton").interactable);
        Assert.Equal(0.2f, Get<Slider>("Canvas/UI/SettingsPanel/EffectsSlider").value, 3);
        // Two steps down from the start setting give High.
        Assert.Equal("High", Text("Canvas/UI/SettingsPanel/GraphicsText"));
        Assert.Equal(2, Manager<BoostManager>().GetDamageBoost());
        Assert.Equal("1 / 100", Text("Canvas/UI/AchievementPanel/Content/Achievement(Clone)[2]/Progress"));
    }

    [Fact]
    public void Stats_ShowUpgradesAndLifetimeTotals()
    {
        Open("Shop");
        // 20025 gold buys the monster and row 9; the stats show it as 20.02K and list 11 monster
        // slots.
        Gold(20025);
        Run("click " + Shop(1), "tap StageBoss");
        Open("Upgrades");
        Run("click " + Upgrade(9));
        Open("Stats");
        string stats = Text("Canvas/UI/StatsPanel/StatsText");
        Assert.Contains("Click Damage: 1\n", stats);
        Assert.Contains("Total Gold: 20.02K\n", stats);
        Assert.Contains("Total Clicks: 1\n", stats);
        Assert.Contains("Highest Dps: 1\n", stats);
        Assert.Contains("Monster slots: 11\n", stats);
    }

    [Fact]
    public void DebugGold_GAddsAMillionOnlyInDebugMode()
    {
        // Without debug mode G adds nothing; Game's constructor sets DebugMode back to false, so
        // switching it on here does not carry over to other tests.
        Run("key G");
        Assert.Equal(0, Currency.gold);
        Scenes.DebugMode = true;
        Restart();
        Run("key G");
        Assert.Equal("1M", Text("Canvas/UI/Header/Gold/GoldText"));
    }

    [Fact]
    public void Version_ShowsTheProgramVersion() => Assert.Equal(" Version 1.0.0", Text("Canvas/UI/Version"));

    [Fact]
    public void PlaySound_PlaysTheTrackOfAnAnimationEvent()
    {
        Run("call Canvas/UI/SoundButton PlaySound.SoundPlay");
        Assert.Equal("Click", LastSound);
    }

    [Fact]
    public void PostFx_CachesPerShaderRefusesAnUnknownOneAndDestroysAllOnDispose()
    {
        // Uber is asked for twice, so the second answer comes from the cache; Nope makes no
        // material, so disposal destroys 2 of 2.
        string shown = Run("postfx Hidden/PostFX/Uber Hidden/PostFX/Bloom Hidden/PostFX/Uber Nope");
        Assert.Equal(new[] { "Hidden/PostFX/Uber: PostFX - Uber", "Hidden/PostFX/Bloom: PostFX - Bloom",
            "Hidden/PostFX/Uber: PostFX - Uber (cached)", "Nope: Shader not found (Nope)", "disposed: 2 of 2 materials destroyed" },
            shown.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void Wheel_SpinsWithTheArrowKeysAndFeedsTheMotionAmount()
    {
        // One second of UpArrow gives an x spin near -20; the stub's Step caps spin at
        // maxAngularVelocity, so this needs the wheel's cap at 19 or more.
        Run("scene wheel", "holdkey UpArrow 1");
        Assert.InRange(Get<Rigidbody>("Wheel").angularVelocity.x, -21, -19);
        Assert.Contains("_MotionAmount=0.2", Run("show Wheel"));
        Run("holdkey DownArrow 3");
        Assert.Contains("_MotionAmount=-0.25", Run("show Wheel"));
    }
}
