/*
 * Holds the player's upgrade values, lifetime statistics and options, shows them in one rich-text
 * stats panel, and saves them to player_data.bin. Awake first resets everything to defaults and
 * then, if a save exists, overwrites the saved fields, so anything not saved (such as mm.maxMobs)
 * keeps its default. Other scripts change upgrade values through the add and record methods, each
 * of which refreshes the panel, while the public lifetime fields are written directly and show
 * only on the next refresh. Crate settings are pushed into CrateManager both when they change and
 * after loading.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerData : MonoBehaviour
{
    CrateManager cm;
    MonsterManager mm;

    [SerializeField] Text statsText;

    /// <summary>
    /// Whether the crate upgrade is unlocked; it drives CrateManager.enabled, is switched on only
    /// by MonsterCrateValues, and is cleared only by DefaultValues or a load.
    /// </summary>
    bool monsterCrate;

    public bool autoMerge;
    public bool holdToClick;

    public float totalGold;
    public float totalDamage;
    public float sessionDamage;
    public float prevDamage;
    public float highestDamage;
    public int totalPrestiges;

    public int totalClicks;
    /// <summary>
    /// Best level in slot 0 and best stage in slot 1, compared as a pair by LevelRecord.
    /// </summary>
    public int[] highestLevel = new int[2];
    public float highestDps;

    public float power;

    /// <summary>
    /// Stays DateTime.MinValue until Start stamps it, unless a loaded save supplied a date.
    /// </summary>
    DateTime beganPlaying;

    public float ClickDmg { get; private set; }
    public float CritChance { get; private set; }
    public float CritMulti { get; private set; }
    public int crateMobId { get; private set; }
    public float crateTimer { get; private set; }
    public float offlineTime { get; private set; }
    public float offlineEffectiveness { get; private set; }

    void Awake()
    {
        cm = GameObject.Find("Managers").GetComponent<CrateManager>();
        mm = GameObject.Find("Managers").GetComponent<MonsterManager>();

        DefaultValues();

        // Rebuilt after DefaultValues and before the load, so a new game starts at level 0 stage 0
        // while a save replaces the whole array.
        highestLevel = new int[2];
        highestLevel[0] = 0;
        highestLevel[1] = 0;

        if (IO.FileExist("player_data.bin"))
            Load_PlayerData();
    }

    private void Start()
    {
        // Awake has already run the load, so this stamps the start time only on a game without a
        // saved date.
        if (beganPlaying == DateTime.MinValue)
            beganPlaying = DateTime.Now;

        UpdateStatsText();
    }

    /// <summary>
    /// Used both at startup and when prestiging. It restores upgrade values and monster limits,
    /// then rolls session damage over: it becomes the previous session, raises the best session if
    /// larger, and restarts at 0. Lifetime totals such as totalDamage, totalGold and power are
    /// untouched.
    /// </summary>
    public void DefaultValues()
    {
        ClickDmg = 1;
        CritChance = 0;
        CritMulti = 1.2f;

        monsterCrate = false;
        crateMobId = 0;
        crateTimer = 60;

        autoMerge = false;
        holdToClick = false;
        mm.maxMobs = 10;
        mm.mobSlots = 0;

        offlineTime = 14400; //four hours
        offlineEffectiveness = 0.4f; //40%

        if (highestDamage < sessionDamage)
            highestDamage = sessionDamage;

        prevDamage = sessionDamage;
        sessionDamage = 0;
    }

    /// <summary>
    /// Adds power as a percentage bonus: for amt 50 and power 20 the result is 50 + 1000 / 100 =
    /// 60.
    /// </summary>
    public float PowerMultiplier(float amt) => amt + ((amt * power) / 100);

    public void AddClickValues(float _clickDmg, float _critChance, float _critMulti)
    {
        ClickDmg += _clickDmg;
        CritChance += _critChance;
        CritMulti += _critMulti;
        UpdateStatsText();
    }

    /// <summary>
    /// Turns the crate system on the first time enable is true; a later false does not turn it off.
    /// Level is added to the crate monster id, and timer shortens the crate timer, e.g. 60 with
    /// timer 5 gives 55, which is copied to CrateManager; a timer of 0 leaves it alone.
    /// </summary>
    public void MonsterCrateValues(bool enable, int level, float timer)
    {
        if (!monsterCrate && enable)
        {
            monsterCrate = true;
            cm.enabled = true;
        }

        crateMobId += level;

        if (timer != 0)
        {
            crateTimer -= timer;
            cm.timer = crateTimer;
        }

        UpdateStatsText();
    }

    public void AddOffline(float time, float effect)
    {
        offlineTime += time;
        offlineEffectiveness += effect;
        // Rounds to one decimal so repeated float additions display cleanly, e.g. 0.4 + 0.1 shows
        // as 50%.
        offlineEffectiveness = Mathf.Round(offlineEffectiveness * 10f) / 10f;
        UpdateStatsText();
    }

    /// <summary>
    /// Records a new best when the level is higher, or the level is the same and the stage higher.
    /// </summary>
    public void LevelRecord(int level, int stage)
    {
        if (level > highestLevel[0] || (level == highestLevel[0] && stage > highestLevel[1]))
        {
            highestLevel[0] = level;
            highestLevel[1] = stage;
            UpdateStatsText();
        }
    }

    /// <summary>
    /// Whole hours since beganPlaying, truncated, so 90 minutes reads as 1.
    /// </summary>
    private string PlayTime() => ((int)DateTime.Now.Subtract(beganPlaying).TotalHours).ToString();

    public void UpdateStatsText()
    {
        // crateMobId is zero-based, so it is shown plus one: id 0 reads as crate level 1.
        int crate = crateMobId + 1;

        // Offline time is stored in seconds and shown in hours (14400 gives 4), effectiveness is
        // stored as a fraction and shown as a percentage, and monster slots show maxMobs plus the
        // extra mobSlots.
        statsText.text = "<b><color=red>Upgrades</color></b>"
            + "\nClick Damage: " + ClickDmg
            + "\nCritical Chance: " + CritChance + "% "
            + "\nCritical Multiplier: " + CritMulti + "x "
            + "\nMonster Crate: " + monsterCrate
            + "\nCrate Level: " + crate
            + "\nCrate Timer: " + crateTimer
            + "\nAuto Merg: " + autoMerge
            + "\nHold to Click: " + holdToClick
            + "\nMonster slots: " + (mm.maxMobs + mm.mobSlots)
            + "\nOffline Time: " + offlineTime / 3600 + " hours "
            + "\nOffline Effectiveness: " + offlineEffectiveness * 100 + "%"
            + "\n\n<b><color=red>Life Time</color></b>"
            + "\nTotal Gold: " + NumberFormat.FormatNumber(totalGold)
            + "\nTotal Damage: " + NumberFormat.FormatNumber(totalDamage)
            + "\nSession Damage: " + NumberFormat.FormatNumber(sessionDamage)
            + "\nPrevious Session Damage: " + NumberFormat.FormatNumber(prevDamage)
            + "\nHighest Session Damage: " + NumberFormat.FormatNumber(highestDamage)
            + "\nTotal Clicks: " + NumberFormat.FormatNumber(totalClicks)
            + "\nTotal Power: " + NumberFormat.FormatNumber(power)
            + "\nHighest Level: " + highestLevel[0] + " Stage: " + highestLevel[1]
            + "\nHighest Dps: " + highestDps
            + "\n\n<b><color=red>Misc</color></b>"
            + "\nBegan Playing: " + beganPlaying
            + "\nTime Played: " + PlayTime() + " hours";
    }

    #region Serialize Data

    /// <summary>
    /// Writes the save when the application quits, so values changed since the last explicit save
    /// are kept.
    /// </summary>
    private void OnApplicationQuit() => Save_PlayerData();

    /// <summary>
    /// Copies each persisted field into a PlayerStatsData. The field list must stay in step with
    /// Load_PlayerData, and maxMobs is not stored because DefaultValues sets it.
    /// </summary>
    public void Save_PlayerData()
    {
        IO.Save(new PlayerStatsData
        {
            clickDmg_data = ClickDmg,
            critChance_data = CritChance,
            critMulti_data = CritMulti,
            monsterCrate_data = monsterCrate,
            crateMobId_data = crateMobId,
            crateTimer_data = crateTimer,
            autoMerge_data = autoMerge,
            holdToClick_data = holdToClick,
            mobSlots_data = mm.mobSlots,
            offlineTime_data = offlineTime,
            offlineEffectiveness_data = offlineEffectiveness,

            totalGold_data = totalGold,
            totalDamage_data = totalDamage,
            sessionDamage_data = sessionDamage,
            prevDamage_data = prevDamage,
            highestDamage_data = highestDamage,
            totalPrestiges_data = totalPrestiges,
            totalClicks_data = totalClicks,
            highestLevel_data = highestLevel,
            highestDps_data = highestDps,
            power_data = power,

            beganPlaying_data = beganPlaying

        }, "player_data.bin");
    }

    /// <summary>
    /// Called from Awake only when the file exists. It overwrites the defaults field by field, then
    /// pushes the crate state into CrateManager so a loaded unlock and timer take effect without a
    /// call to MonsterCrateValues.
    /// </summary>
    void Load_PlayerData()
    {
        PlayerStatsData p_data = IO.Load<PlayerStatsData>("player_data.bin");

        ClickDmg = p_data.clickDmg_data;
        CritChance = p_data.critChance_data;
        CritMulti = p_data.critMulti_data;
        monsterCrate = p_data.monsterCrate_data;
        crateMobId = p_data.crateMobId_data;
        crateTimer = p_data.crateTimer_data;
        autoMerge = p_data.autoMerge_data;
        holdToClick = p_data.holdToClick_data;
        mm.mobSlots = p_data.mobSlots_data;
        offlineTime = p_data.offlineTime_data;
        offlineEffectiveness = p_data.offlineEffectiveness_data;

        totalGold = p_data.totalGold_data;
        totalDamage = p_data.totalDamage_data;
        sessionDamage = p_data.sessionDamage_data;
        prevDamage = p_data.prevDamage_data;
        highestDamage = p_data.highestDamage_data;
        totalPrestiges = p_data.totalPrestiges_data;
        totalClicks = p_data.totalClicks_data;
        // The saved array replaces the one built in Awake.
        highestLevel = p_data.highestLevel_data;
        highestDps = p_data.highestDps_data;
        power = p_data.power_data;

        beganPlaying = p_data.beganPlaying_data;

        cm.enabled = monsterCrate;
        cm.timer = crateTimer;

        UpdateStatsText();
    }

    #endregion
}
