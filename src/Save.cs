/*
 * Saves every game system at once. Awake collects the twelve system components, most from this
 * object, with the boss from StageBoss and the currency and player data from Player, and ForceSave
 * calls each one's save method in turn. Other code can thus write all files on demand, as the
 * prestige reset does before deleting files.
 */
using UnityEngine;

public class Save : MonoBehaviour
{
    Achievements achievements;
    BoostManager boost;
    Boss boss;
    Currency currency;
    MonsterManager monsterManager;
    OfflineProduction offline;
    PlayerData playerData;
    Quest quest;
    DailyReward dailyReward;
    Settings settings;
    ShopManager shop;
    UpgradeManager upgrade;

    private void Awake()
    {
        achievements = GetComponent<Achievements>();
        boost = GetComponent<BoostManager>();
        boss = GameObject.Find("StageBoss").GetComponent<Boss>();
        currency = GameObject.Find("Player").GetComponent<Currency>();
        monsterManager = GetComponent<MonsterManager>();
        offline = GetComponent<OfflineProduction>();
        playerData = GameObject.Find("Player").GetComponent<PlayerData>();
        quest = GetComponent<Quest>();
        dailyReward = GetComponent<DailyReward>();
        settings = GetComponent<Settings>();
        shop = GetComponent<ShopManager>();
        upgrade = GetComponent<UpgradeManager>();
    }

    public void ForceSave()
    {
        achievements.Save_Achievements();
        boost.Save_Boost();
        boss.Save_Boss();
        currency.Save_Currency();
        monsterManager.Save_Mobs();
        offline.Save_OfflineData();
        playerData.Save_PlayerData();
        quest.Save_Quests();
        dailyReward.Save_Rewards();
        settings.Save_Settings();
        shop.Save_Shop();
        upgrade.Save_Upgrades();
    }
}
