/*
 * Holds the gold balance in static members, so any script can add or spend gold without a
 * reference. Awake keeps only the first instance and wires the static references, and AddGold
 * relies on them to refresh the label, lifetime totals, both shops' affordability, quests and
 * achievements. The balance is saved to currency_data.bin on quit and loaded in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Currency : MonoBehaviour
{
    static Currency instance;

    static AudioManager am;
    static PlayerData pd;
    static ShopManager sm;
    static UpgradeManager um;
    static Quest quest;
    static Achievements achi;

    static Text goldText;    

    public bool DebugMode;

    public static float gold
    {
        get;
        protected set;
    }

    private void Awake()
    {
        // A second copy destroys itself so the static fields stay bound to the first one.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        am = GameObject.Find("Managers").GetComponent<AudioManager>();
        pd = GetComponent<PlayerData>();
        sm = GameObject.Find("Managers").GetComponent<ShopManager>();
        um = GameObject.Find("Managers").GetComponent<UpgradeManager>();
        quest = GameObject.Find("Managers").GetComponent<Quest>();
        achi = GameObject.Find("Managers").GetComponent<Achievements>();

        goldText = GameObject.Find("Canvas").transform.Find("UI/Header/Gold/GoldText").GetComponent<Text>();

        if (IO.FileExist("currency_data.bin"))
            Load_Currency();
    }

    void Start()
    {
        goldText.text = NumberFormat.FormatNumber(gold);        
    }

    void Update()
    {
        if (DebugMode)
        {
            if (Input.GetKeyDown(KeyCode.G))
                AddGold(1000000, true);
        }
    }
        
    /// <summary>
    /// Replaces the balance and returns it without touching the label or any totals.
    /// </summary>
    public static float SetGold(float amt)
    {
        return gold = amt;
    }

    public static void AddGold(float amt, bool playFX)
    {
        if (playFX)
            am.Play(AudioClips.clip.Coins);
                
        gold += amt;

        goldText.text = NumberFormat.FormatNumber(gold);
        pd.totalGold += amt;
        pd.UpdateStatsText();
        sm.CheckShopItems();
        um.CheckShopItems();

        // HoldGold receives the current balance in the third argument rather than the added
        // amount.
        quest.UpdateQuest(QuestType.HoldGold, 0, gold);
        achi.GetAchievementProgress(AchievementType.EarnGold, amt);
    }

    /// <summary>
    /// Only the balance and its label change; lifetime totals, shop checks, quests and achievements
    /// are left as they are.
    /// </summary>
    public static void RemoveGold(float amt)
    {
        gold -= amt;
        
        goldText.text = NumberFormat.FormatNumber(gold);               
    }
        
    public void Save_Currency()
    {
        CurrencyData cd = new CurrencyData();
        cd.gold_data = gold;
        IO.Save(cd, "currency_data.bin");
    }

    void Load_Currency()
    {
        CurrencyData cd = IO.Load<CurrencyData>("currency_data.bin");
        gold = cd.gold_data;
    }

    void OnApplicationQuit()
    {
        Save_Currency();
    }
}

[System.Serializable]
public class CurrencyData
{
    public float gold_data;
}
