/*
 * Handles prestige and hard reset: it computes the power gain from lifetime damage, shows current
 * and next power, and after a confirmation wipes progress and reloads the scene. A prestige adds
 * power, saves every system, deletes the per-run save files and reloads; a hard reset deletes all
 * the listed save files without saving first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrestigeManager : MonoBehaviour
{
    PlayerData pd;
    Confirms confirm;
    Achievements achi;
    Save save;

    [SerializeField] Button prestigeButton;
    [SerializeField] Text prestigeInfoText;
    [SerializeField] GameObject prestigeNotification;

    int pow = 4;
    float minPower = 10;

    private void Awake()
    {
        pd = GameObject.Find("Player").GetComponent<PlayerData>();
        confirm = GameObject.Find("Canvas").transform.Find("UI/Confirms").GetComponent<Confirms>();
        achi = GetComponent<Achievements>();
        save = GetComponent<Save>();
    }
    private void Start()
    {
        UpdatePrestige();
    }

    public void UpdatePrestige()
    {
        float newPow = CalculatePower();
        prestigeInfoText.text = "<color=orange>Current Power: " + NumberFormat.FormatNumber(pd.power) + "%" + "\n New Power: " + NumberFormat.FormatNumber(pd.power + newPow) + "%</color>";

        // The notification appears only when the gain is at least the current power and at least
        // minPower, e.g. power 10 with 4,000,000 damage gives a gain of 10, which qualifies.
        if (newPow >= pd.power && newPow >= minPower)
            prestigeNotification.SetActive(true);
    }

    public void ConfirmPrestige()
    {
        confirm.Setup("Do you really want to prestige?");
        confirm.buttonAccept.onClick.AddListener(Prestige);
    }
    public void ConfirmHardReset()
    {
        confirm.Setup("Do you really want to hard reset? This will reset the game completely!");
        confirm.buttonAccept.onClick.AddListener(HardResetData);
    }

    public void Prestige()
    {
        pd.power += CalculatePower();
        pd.totalPrestiges += 1;
        achi.GetAchievementProgress(31, 1);
        ResetData();
    }

    /// <summary>
    /// The gain still to be earned: sqrt(totalDamage / 10^4) minus current power. With 1,000,000
    /// damage and power 0 this is sqrt(100) = 10; at power 10 another 10 needs 4,000,000 damage.
    /// </summary>
    float CalculatePower() => Mathf.Sqrt(pd.totalDamage / Mathf.Pow(10, pow)) - pd.power;

    void ResetData()
    {
        confirm.CancelConfirm();

        Currency.SetGold(0);
        pd.DefaultValues();

        // Saving after DefaultValues writes the new power and reset values; the files deleted next
        // then make those systems start fresh on reload, while player, achievement, quest and
        // other files remain.
        save.ForceSave();

        IO.Delete("boss_data.bin");
        IO.Delete("currency_data.bin");
        IO.Delete("mob_data.bin");
        IO.Delete("offline_data.bin");
        IO.Delete("shop_data.bin");
        IO.Delete("upgrade_data.bin");

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void HardResetData()
    {
        confirm.CancelConfirm();

        IO.Delete("achievement_data.bin");
        IO.Delete("boost_data.bin");
        IO.Delete("boss_data.bin");
        IO.Delete("currency_data.bin");
        IO.Delete("mob_data.bin");
        IO.Delete("offline_data.bin");
        IO.Delete("player_data.bin");
        IO.Delete("quest_data.bin");
        IO.Delete("reward_data.bin");
        IO.Delete("settings_data.bin");
        IO.Delete("shop_data.bin");
        IO.Delete("upgrade_data.bin");

        Currency.SetGold(0);
        pd.DefaultValues();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
