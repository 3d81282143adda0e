using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On start, turns the time since the last quit into monster damage against the boss and shows the
/// gold it earned.
/// </summary>
public class OfflineProduction : MonoBehaviour
{
    PlayerData pd;
    MonsterManager mm;
    BoostManager bm;
    Boss boss;

    [SerializeField] GameObject offlinePanel;
    [SerializeField] Text timeText;
    [SerializeField] Text goldText;

    public float newGold;

    float seconds;
    float startGold;

    void Awake()
    {
        pd = GameObject.Find("Player").GetComponent<PlayerData>();
        mm = GetComponent<MonsterManager>();
        bm = GetComponent<BoostManager>();
        boss = GameObject.Find("StageBoss").GetComponent<Boss>();
    }

    void Start()
    {
        if (IO.FileExist("offline_data.bin"))
            StartCoroutine(CatchUp());
    }

    IEnumerator CatchUp()
    {
        // Waits a frame so every manager has started and the saved monsters (and mm.dps) are back.
        yield return null;

        OfflineData data = IO.Load<OfflineData>("offline_data.bin");
        // Capped at the player's offline time; a clock set back gives nothing.
        float away = (float)(DateTime.Now - data.quitTime_data).TotalSeconds;
        seconds = Mathf.Min(away, pd.offlineTime);
        if (seconds <= 0)
            yield break;

        double damage = bm.GetOfflineDamageBoost(mm.dps * seconds * pd.offlineEffectiveness, seconds);
        // The boost runs out over the whole time away, past the cap that stops production.
        bm.GetOfflineDamageBoost(0, away - seconds);
        if (damage > 0)
        {
            startGold = Currency.gold;
            // SkipAhead calls UpdateUI when it is done.
            boss.SkipAhead(damage);
        }
    }

    public void UpdateUI()
    {
        newGold = Currency.gold - startGold;
        timeText.text = "Time away: " + NumberFormat.FormatTime(seconds);
        goldText.text = "+" + NumberFormat.FormatNumber(newGold);
        offlinePanel.SetActive(true);
    }

    public void ClosePanel()
    {
        offlinePanel.SetActive(false);
    }

    void OnApplicationQuit()
    {
        Save_OfflineData();
    }

    public void Save_OfflineData()
    {
        OfflineData data = new OfflineData();
        data.quitTime_data = DateTime.Now;
        IO.Save(data, "offline_data.bin");
    }
}

[System.Serializable]
public class OfflineData
{
    public DateTime quitTime_data;
}
