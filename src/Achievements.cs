/*
 * Builds the fixed achievement catalogue, restores saved progress, creates one AchievementObject
 * row per chain and routes progress increments to the right tier. Start's order matters: define
 * all entries, load the save, then create rows, attach tiers and call Init. Each entry's id and
 * uid equal its position in achievements, and GetAchievementProgress relies on this by using a uid
 * as a list index. A progress call adds its amount to the earliest unearned entry of a chain,
 * marks it earned at its goal, shows a notification, and calls itself again with any excess. On
 * quit, entries with progress above zero are written to achievement_data.bin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Achievements : MonoBehaviour
{
    [SerializeField] GameObject achiNotificationPrefab;
    [SerializeField] GameObject achiPrefab;
    [SerializeField] Transform achiParent;
    [SerializeField] Transform achiNotificationParent;
    [SerializeField] Text achievementProgressText;
    /// <summary>
    /// Master list; an entry's position equals its uid, since Start creates them in uid order.
    /// </summary>
    List<Achievement> achievements = new List<Achievement>();
    /// <summary>
    /// Records for the save file; Save_Achievements rebuilds it and Load_Achievements replaces it.
    /// </summary>
    List<AchiData> myAchievements = new List<AchiData>();
    /// <summary>
    /// One row per chain head, in catalogue order.
    /// </summary>
    List<AchievementObject> achiObjects = new List<AchievementObject>();

    void Start()
    {
        // Arguments are id, uid, parent uid (-1 marks a chain head), name, description and goal.
        // Entries must be created in uid order so that uid matches list position, and every tier
        // must name its chain head as parent.
        CreateAchievements(0, 0, -1, "Welcome", "Welcome to the game!", 1);
        // Each chain below is a head followed by nine tiers whose parent is the head's uid, with
        // goals ascending so inherited progress reaches them in turn.
        CreateAchievements(1, 1, -1, "Clicker I", "Click the boss 100 times.", 100);
        CreateAchievements(2, 2, 1, "Clicker II", "Click the boss 1K times.", 1000);
        CreateAchievements(3, 3, 1, "Clicker III", "Click the boss 10K times.", 10000);
        CreateAchievements(4, 4, 1, "Clicker IV", "Click the boss 25K times.", 25000);
        CreateAchievements(5, 5, 1, "Clicker V", "Click the boss 50K times.", 50000);
        CreateAchievements(6, 6, 1, "Clicker VI", "Click the boss 100K times.", 100000);
        CreateAchievements(7, 7, 1, "Clicker VII", "Click the boss 250K times.", 250000);
        CreateAchievements(8, 8, 1, "Clicker VIII", "Click the boss 500K times.", 500000);
        CreateAchievements(9, 9, 1, "Clicker IX", "Click the boss 750K times.", 750000);
        CreateAchievements(10, 10, 1, "Clicker X", "Click the boss 1M times.", 1000000);
        CreateAchievements(11, 11, -1, "Smack That I", "Deal 1K damage to the boss.", 1000);
        CreateAchievements(12, 12, 11, "Smack That II", "Deal 10K damage to the boss.", 10000);
        CreateAchievements(13, 13, 11, "Smack That III", "Deal 100K damage to the boss.", 100000);
        CreateAchievements(14, 14, 11, "Smack That IV", "Deal 250K damage to the boss.", 250000);
        CreateAchievements(15, 15, 11, "Smack That V", "Deal 500K damage to the boss.", 500000);
        CreateAchievements(16, 16, 11, "Smack That VI", "Deal 1M damage to the boss.", 1000000);
        CreateAchievements(17, 17, 11, "Smack That VII", "Deal 2.5M damage to the boss.", 2500000);
        CreateAchievements(18, 18, 11, "Smack That VIII", "Deal 5M damage to the boss.", 5000000);
        CreateAchievements(19, 19, 11, "Smack That IX", "Deal 7.5M damage to the boss.", 7500000);
        CreateAchievements(20, 20, 11, "Smack That X", "Deal 10M damage to the boss.", 10000000);
        CreateAchievements(21, 21, -1, "Monster Mania I", "Buy 10 monsters", 10);
        CreateAchievements(22, 22, 21, "Monster Mania II", "Buy 100 monsters", 100);
        CreateAchievements(23, 23, 21, "Monster Mania III", "Buy 500 monsters", 500);
        CreateAchievements(24, 24, 21, "Monster Mania IV", "Buy 1K monsters", 1000);
        CreateAchievements(25, 25, 21, "Monster Mania V", "Buy 10K monsters", 10000);
        CreateAchievements(26, 26, 21, "Monster Mania VI", "Buy 50K monsters", 50000);
        CreateAchievements(27, 27, 21, "Monster Mania VII", "Buy 100K monsters", 100000);
        CreateAchievements(28, 28, 21, "Monster Mania VIII", "Buy 250K monsters", 250000);
        CreateAchievements(29, 29, 21, "Monster Mania IX", "Buy 500K monsters", 500000);
        CreateAchievements(30, 30, 21, "Monster Mania X", "Buy 1M monsters", 1000000);
        CreateAchievements(31, 31, -1, "Reborn I", "Prestige once!", 1);
        CreateAchievements(32, 32, 31, "Reborn II", "Prestige 10 times!", 10);
        CreateAchievements(33, 33, 31, "Reborn III", "Prestige 25 times!", 25);
        CreateAchievements(34, 34, 31, "Reborn IV", "Prestige 50 times!", 50);
        CreateAchievements(35, 35, 31, "Reborn V", "Prestige 75 times!", 75);
        CreateAchievements(36, 36, 31, "Reborn VI", "Prestige 100 times!", 100);
        CreateAchievements(37, 37, 31, "Reborn VII", "Prestige 250 times!", 250);
        CreateAchievements(38, 38, 31, "Reborn VIII", "Prestige 500 times!", 500);
        CreateAchievements(39, 39, 31, "Reborn IX", "Prestige 750 times!", 750);
        CreateAchievements(40, 40, 31, "Reborn X", "Prestige 1000 times!", 1000);
        CreateAchievements(41, 41, -1, "Millionaire I", "Earn a total of 1M gold!", 1000000);
        CreateAchievements(42, 42, 41, "Millionaire II", "Earn a total of 10M gold!", 10000000);
        CreateAchievements(43, 43, 41, "Millionaire III", "Earn a total of 25M gold!", 25000000);
        CreateAchievements(44, 44, 41, "Millionaire IV", "Earn a total of 50M gold!", 50000000);
        CreateAchievements(45, 45, 41, "Millionaire V", "Earn a total of 100M gold!", 100000000);
        CreateAchievements(46, 46, 41, "Millionaire VI", "Earn a total of 250M gold!", 250000000);
        CreateAchievements(47, 47, 41, "Millionaire VII", "Earn a total of 500M gold!", 500000000);
        CreateAchievements(48, 48, 41, "Millionaire VIII", "Earn a total of 750M gold!", 750000000);
        CreateAchievements(49, 49, 41, "Millionaire IX", "Earn a total of 1B gold!", 1000000000);
        CreateAchievements(50, 50, 41, "Millionaire X", "Earn a total of 10B gold!", 10000000000);
        CreateAchievements(51, 51, -1, "Evolution I", "Merge monsters 10 times!", 10);
        CreateAchievements(52, 52, 51, "Evolution II", "Merge monsters 25 times!", 25);
        CreateAchievements(53, 53, 51, "Evolution III", "Merge monsters 50 times!", 50);
        CreateAchievements(54, 54, 51, "Evolution IV", "Merge monsters 100 times!", 100);
        CreateAchievements(55, 55, 51, "Evolution V", "Merge monsters 250 times!", 250);
        CreateAchievements(56, 56, 51, "Evolution VI", "Merge monsters 500 times!", 500);
        CreateAchievements(57, 57, 51, "Evolution VII", "Merge monsters 1K times!", 1000);
        CreateAchievements(58, 58, 51, "Evolution VIII", "Merge monsters 2.5K times!", 2500);
        CreateAchievements(59, 59, 51, "Evolution IX", "Merge monsters 50K times!", 50000);
        CreateAchievements(60, 60, 51, "Evolution X", "Merge monsters 100K times!", 100000);
        CreateAchievements(61, 61, -1, "Raining Gold I", "Loot gold coins 10 times!", 10);
        CreateAchievements(62, 62, 61, "Raining Gold II", "Loot gold coins 25 times!", 25);
        CreateAchievements(63, 63, 61, "Raining Gold III", "Loot gold coins 50 times!", 50);
        CreateAchievements(64, 64, 61, "Raining Gold IV", "Loot gold coins 100 times!", 100);
        CreateAchievements(65, 65, 61, "Raining Gold V", "Loot gold coins 250 times!", 250);
        CreateAchievements(66, 66, 61, "Raining Gold VI", "Loot gold coins 500 times!", 500);
        CreateAchievements(67, 67, 61, "Raining Gold VII", "Loot gold coins 1K times!", 1000);
        CreateAchievements(68, 68, 61, "Raining Gold VIII", "Loot gold coins 2.5K times!", 2500);
        CreateAchievements(69, 69, 61, "Raining Gold IX", "Loot gold coins 50K times!", 50000);
        CreateAchievements(70, 70, 61, "Raining Gold X", "Loot gold coins 100K times!", 100000);
        CreateAchievements(71, 71, -1, "You Got Mail I", "Open monster crates 10 times!", 10);
        CreateAchievements(72, 72, 71, "You Got Mail II", "Open monster crates 25 times!", 25);
        CreateAchievements(73, 73, 71, "You Got Mail III", "Open monster crates 50 times!", 50);
        CreateAchievements(74, 74, 71, "You Got Mail IV", "Open monster crates 100 times!", 100);
        CreateAchievements(75, 75, 71, "You Got Mail V", "Open monster crates 250 times!", 250);
        CreateAchievements(76, 76, 71, "You Got Mail VI", "Open monster crates 500 times!", 500);
        CreateAchievements(77, 77, 71, "You Got Mail VII", "Open monster crates 1K times!", 1000);
        CreateAchievements(78, 78, 71, "You Got Mail VIII", "Open monster crates 2.5K times!", 2500);
        CreateAchievements(79, 79, 71, "You Got Mail IX", "Open monster crates 50K times!", 50000);
        CreateAchievements(80, 80, 71, "You Got Mail X", "Open monster crates 100K times!", 100000);
        CreateAchievements(81, 81, -1, "Tinker I", "Buy 10 upgrades!", 10);
        CreateAchievements(82, 82, 81, "Tinker II", "Buy 25 upgrades!", 25);
        CreateAchievements(83, 83, 81, "Tinker III", "Buy 50 upgrades!", 50);
        CreateAchievements(84, 84, 81, "Tinker IV", "Buy 75 upgrades!", 75);
        CreateAchievements(85, 85, 81, "Tinker V", "Buy 100 upgrades!", 100);
        CreateAchievements(86, 86, 81, "Tinker VI", "Buy 250 tiupgradesmes!", 250);
        CreateAchievements(87, 87, 81, "Tinker VII", "Buy 500 upgrades!", 500);
        CreateAchievements(88, 88, 81, "Tinker VIII", "Buy 750 upgrades!", 750);
        CreateAchievements(89, 89, 81, "Tinker IX", "Buy 1K upgrades!", 1000);
        CreateAchievements(90, 90, 81, "Tinker X", "Buy 1.5K upgrades!", 1500);
        // AdManager reports to this head with uid 91 after a finished boost ad.
        CreateAchievements(91, 91, -1, "Supporter I", "Watch 5 ads!", 5);
        CreateAchievements(92, 92, 91, "Supporter II", "Watch 10 ads!", 10);
        CreateAchievements(93, 93, 91, "Supporter III", "Watch 15 ads!", 15);
        CreateAchievements(94, 94, 91, "Supporter IV", "Watch 20 ads!", 20);
        CreateAchievements(95, 95, 91, "Supporter V", "Watch 25 ads!", 25);
        CreateAchievements(96, 96, 91, "Supporter VI", "Watch 30 ads!", 30);
        CreateAchievements(97, 97, 91, "Supporter VII", "Watch 35 ads!", 35);
        CreateAchievements(98, 98, 91, "Supporter VIII", "Watch 40 ads!", 40);
        CreateAchievements(99, 99, 91, "Supporter IX", "Watch 45 ads!", 45);
        CreateAchievements(100, 100, 91, "Supporter X", "Watch 50 ads!", 50);

        // Loading before PopulateAchievements lets each row's Init see restored earned flags and
        // pick the right tier to show.
        if (IO.FileExist("achievement_data.bin"))
        {
            Load_Achievements();
        }

        PopulateAchievements();
        // Awards Welcome on start. Its row has no tiers, so once it is earned later calls find no
        // unearned tier and return without change.
        GetAchievementProgress(0, 1);
    }

    void CreateAchievements(int _id, int _uid, int _parent, string _name, string _description, float _goal)
    {
        var achi = new Achievement();
        achi.id = _id;
        achi.uid = _uid;
        achi.parent = _parent;
        achi.Name = _name;
        achi.description = _description;
        achi.progress = 0;
        achi.goal = _goal;
        achi.earned = false;

        achievements.Add(achi);
    }

    /// <summary>
    /// Rows are made only for chain heads; tiers get attached to them afterwards.
    /// </summary>
    void PopulateAchievements()
    {
        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].parent == -1)
            {
                GameObject achi = Instantiate(achiPrefab, achiParent);
                achi.GetComponent<AchievementObject>().achievement = achievements[i];
                achiObjects.Add(achi.GetComponent<AchievementObject>());
            }
        }

        TotalAchievementProgress();
        AddChildAchievements();
    }

    void AddChildAchievements()
    {
        for(int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].parent != -1)
            {
                // Matches the row whose achievement is the parent; before Init each row still
                // shows its head, so this compares against head uids. Tiers are appended in
                // catalogue order, keeping them in ascending goal order.
                for (int j = 0; j < achievements.Count; j++)
                {
                    if(achiObjects[j].achievement.uid == achievements[i].parent)
                    {
                        achiObjects[j].childAchievements.Add(achievements[i]);
                        break;
                    }
                }
            }
        }

        // Init runs only after every tier is attached, since it spawns stars and chooses the shown
        // tier from childAchievements.
        foreach(AchievementObject a in achiObjects)
        {
            a.Init();
        }
    }

    /// <summary>
    /// Counts earned entries over the whole catalogue, e.g. "12 / 101".
    /// </summary>
    public void TotalAchievementProgress()
    {
        int achievementProgress = 0;
        foreach (Achievement achi in achievements)
        {
            if (achi.earned)
            {
                achievementProgress += 1;
            }
        }
        achievementProgressText.text = achievementProgress + " / " + achievements.Count;
    }

    /// <summary>
    /// Given a head uid, the first clause never matches (heads have parent -1), so the row is found
    /// by the second clause, its base uid. Given a tier uid, the first clause finds the row whose
    /// base is that tier's parent.
    /// </summary>
    public void GetAchievementProgress(int _uid, float amt)
    {
        int index = _uid;
        int achiObjIndex = -1;

        for(int i = 0; i < achiObjects.Count; i++)
        {
            if(achiObjects[i].baseAchievement.uid == achievements[index].parent ||
                achiObjects[i].baseAchievement.uid == index && achiObjects[i].baseAchievement.parent == -1)
            {
                achiObjIndex = i;

                break;
            }
        }

        // Nothing to credit: the entry is earned and has no row.
        if (achievements[index].earned && achiObjIndex == -1)
        {
            return;
        }

        // The entry is earned, so the amount goes to the first unearned tier of the same row
        // instead.
        if (achievements[index].earned && achiObjIndex != -1)
        {
            for (int j = 0; j < achiObjects[achiObjIndex].childAchievements.Count; j++)
            {
                if (!achiObjects[achiObjIndex].childAchievements[j].earned)
                {
                    index = achiObjects[achiObjIndex].childAchievements[j].uid;
                    break;
                }
            }

            // Every tier is earned, so the amount is dropped.
            if (index == _uid)
            {
                return;
            }
        }
        
        achievements[index].progress += amt;
        float excess = 0;

        if (achievements[index].progress >= achievements[index].goal)
        {
            // Clamped to the goal, so 99 + 5 on a goal of 100 stores 100. The next tier then
            // inherits 100 through NextAchievement, and the 4 over the goal are added to it below.
            excess = achievements[index].progress - achievements[index].goal;
            achievements[index].progress = achievements[index].goal;
            achievements[index].earned = true;
            achievements[index].date = DateTime.Now;
            // Each tier completed produces its own notification, and the header count is
            // refreshed.
            AchievementNotification(achievements[index]);

            TotalAchievementProgress();
        }

        achiObjects[achiObjIndex].SetProgress();
        // Each call starts again from _uid, so it resolves to whichever tier is now current; the
        // calls stop once no excess is left or every tier is earned.
        if (excess > 0)
            GetAchievementProgress(_uid, excess);
    }

    void AchievementNotification(Achievement achi)
    {
        GameObject achiNoti = Instantiate(achiNotificationPrefab, achiNotificationParent);
        achiNoti.GetComponent<AchievementNotificationObject>().Setup(achi.Name);
    }

    public void Save_Achievements()
    {
        // Only entries with progress above zero are written; the others take their defaults from
        // Start on the next launch.
        myAchievements.Clear();

        for (int i = 0; i < achievements.Count; i++)
        {
            if(achievements[i].progress > 0)
            {
                AchiData achi = new AchiData();
                achi.uid = achievements[i].uid;
                achi.progress = achievements[i].progress;
                achi.earned = achievements[i].earned;
                achi.date = achievements[i].date;

                myAchievements.Add(achi);
            }
        }

        AchievementData data = new AchievementData() { myAchievements_data = myAchievements };
        IO.Save<AchievementData>(data, "achievement_data.bin");
    }

    void Load_Achievements()
    {
        // Records match on uid: saved uids not in the catalogue are ignored, and catalogue entries
        // absent from the save keep the values Start gave them.
        AchievementData data = IO.Load<AchievementData>("achievement_data.bin");
        myAchievements = data.myAchievements_data;

        for (int i = 0; i < achievements.Count; i++)
        {
            for (int j = 0; j < myAchievements.Count; j++)
            {
                if (achievements[i].uid == myAchievements[j].uid)
                {
                    achievements[i].progress = myAchievements[j].progress;
                    achievements[i].earned = myAchievements[j].earned;
                    achievements[i].date = myAchievements[j].date;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Progress is written only here and through the public Save_Achievements.
    /// </summary>
    void OnApplicationQuit()
    {
        Save_Achievements();
    }
}

/// <summary>
/// Saved state of one entry, keyed by uid; name, description and goal come from Start, so changes
/// there also reach existing saves.
/// </summary>
[Serializable]
public class AchiData
{
    public int uid;
    public float progress;
    public bool earned;
    public DateTime date;
}

[Serializable]
public class AchievementData
{
    public List<AchiData> myAchievements_data;
}

/// <summary>
/// A catalogue entry. Start sets id and uid to the same value, and parent holds the head's uid or
/// -1; date keeps its default until the entry is earned.
/// </summary>
[Serializable]
public class Achievement
{
    public int id;
    public int uid;
    public int parent;
    public string Name;
    public string description;
    public string icon;
    public float progress;
    public float goal;
    public bool earned;
    public DateTime date;
}
