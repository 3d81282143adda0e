/*
 * Runs the single stage boss: it takes click or offline damage, keeps its health bar and texts in
 * step, and on death pays gold, records the beaten level, moves to the next stage and rebuilds
 * itself in place. Awake gathers scene references and child models, then either restores the saved
 * boss or builds a fresh one from level and stage. ConfigBoss and Load_Boss both end in SpawnBoss,
 * which picks the model and tint and clears isDead. State is written to boss_data.bin on quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Boss : MonoBehaviour
{
    OfflineProduction offline;

    PlayerData pd;
    PrestigeManager pm;
    Pooling pool;
    AudioManager am;
    FloatingTextGold ftg;
    Achievements achievements;
    Quest quest;

    Animator anim;

    ParticleSystem particle;
    GameObject[] models;
    GameObject curModel;
    Material curMat;

    Coroutine coro;

    Text levelText;
    Text healthText;
    Image healthBar;
    int bossModel;
    
    /// <summary>
    /// Set by Die and cleared again by SpawnBoss within the same Die call; TakeDamage ignores hits
    /// while it is set.
    /// </summary>
    public bool isDead;
    public int curLevel = 1;
    public int curStage = 1;
    /// <summary>
    /// Stages run 1 to 10 within a level; the boss on the last stage gets double health.
    /// </summary>
    int maxStage = 10;
    int baseHealth = 25;
    int baseGold = 10;

    /// <summary>
    /// Tint of the current model, random on a fresh spawn and restored from save; FlashColor fades
    /// back to it.
    /// </summary>
    Color32 col = Color.white;

    public float maxHealth
    {
        get;
        protected set;
    }

    public float curHealth
    {
        get;
        protected set;
    }

    private void Awake()
    {
        offline = GameObject.Find("Managers").GetComponent<OfflineProduction>();
        pd = GameObject.Find("Player").GetComponent<PlayerData>();
        pm = GameObject.Find("Managers").GetComponent<PrestigeManager>();
        pool = GameObject.Find("Managers").GetComponent<Pooling>();
        am = GameObject.Find("Managers").GetComponent<AudioManager>();
        ftg = GameObject.Find("Canvas/UI/Utility/CoinParent/FloatingCoinTextBoss").GetComponent<FloatingTextGold>();
        achievements = GameObject.Find("Managers").GetComponent<Achievements>();
        quest = GameObject.Find("Managers").GetComponent<Quest>();

        particle = GetComponent<ParticleSystem>();
        levelText = GameObject.Find("Canvas").transform.Find("UI/Boss/Stage/LevelText").GetComponent<Text>();        
        healthText = GameObject.Find("Canvas").transform.Find("UI/Boss/HealthBar/HealthText").GetComponent<Text>();        
        healthBar = GameObject.Find("Canvas").transform.Find("UI/Boss/HealthBar/FillBar").GetComponent<Image>();

        // Must run before Load_Boss or ConfigBoss, because SelectModel indexes into models.
        GetModels();
        
        if (IO.FileExist("boss_data.bin"))
            Load_Boss();
        else
            ConfigBoss();
    }

    void GetModels()
    {
        models = new GameObject[transform.childCount];
        for(int i = 0; i < transform.childCount; i++)
        {
            models[i] = transform.GetChild(i).gameObject;
        }        
    }

    void ConfigBoss()
    {        
        // Health grows with level plus a tenth per stage; level 1 stage 1 gives exponent 1.1, 25 ×
        // 1.9^1.1 ≈ 50.6, floored to 50, and stage 10 gives 25 × 3.61 = 90.25, floored to 90 and
        // doubled to 180.
        float exponent = curLevel + (curStage / 10f);
        maxHealth = baseHealth * Mathf.Pow(1.9f, exponent);
        maxHealth = Mathf.Floor(maxHealth);
        if (curStage == maxStage)
            maxHealth *= 2;
        curHealth = maxHealth;
        
        // False means a new random model and tint are chosen.
        SpawnBoss(false);
    }

    void SpawnBoss(bool gotData)
    {
        SelectModel(gotData);

        healthText.text = NumberFormat.FormatNumber(curHealth);
        // Fill runs from 1 at full health down to 0.
        healthBar.fillAmount = curHealth / maxHealth;
        isDead = false;
        levelText.text = "Level: " + curLevel + " : " + curStage;
    }

    void SelectModel(bool gotData)
    {
        if (curModel != null)
        {
            curModel.SetActive(false);
            curModel = null;
        }

        // A restored boss keeps its saved model index; only a fresh spawn rolls a new one.
        if (!gotData)
            bossModel = Random.Range(0, models.Length);
        curModel = models[bossModel];        
        // This material is the one FlashColor animates.
        curMat = curModel.GetComponentInChildren<Renderer>().material;
        anim = curModel.GetComponent<Animator>();

        Renderer rend = curModel.GetComponentInChildren<Renderer>();
        if (!gotData)
        {
            Color32 alpha = rend.material.color;
            // Integer Random.Range excludes its maximum, so each channel is 0 to 254; alpha is
            // kept from the material.
            col = new Color32((byte)Random.Range(0, 255), (byte)Random.Range(0, 255), (byte)Random.Range(0, 255), alpha.a);
        }
        rend.material.color = col;
        
        curModel.SetActive(true);                
    }
    
    /// <summary>
    /// playFX false is the quiet path used by SkipAhead: no sound, floating text, hit animation,
    /// flash or death particles.
    /// </summary>
    public void TakeDamage(float amt, bool crit, bool playFX)
    {
        if (isDead)
            return;

        if (playFX)
        {
            am.Play(AudioClips.clip.Hit);
            FloatingDamageText(amt, crit);       
            anim.SetTrigger("Hit");
            
            // A running flash is stopped first so two coroutines never fight over the material
            // color.
            if (coro != null)
            {
                StopCoroutine(coro);
                coro = null;
            }
            coro = StartCoroutine(FlashColor());
        }
        
        // Damage is clamped to the remaining health so stats, achievements and quests count only
        // what was actually dealt; a hit of 50 on 30 health records 30.
        float damage = amt;
        if (curHealth < damage)
        {
            if (curHealth > 0)
                damage = curHealth; //do remaining hp
            else
                damage = 0; //overkill
        }

        curHealth -= damage;
        healthText.text = NumberFormat.FormatNumber(curHealth);
        healthBar.fillAmount = curHealth / maxHealth;

        pd.totalDamage += damage;
        pd.sessionDamage += damage;
        pd.UpdateStatsText();

        achievements.GetAchievementProgress(AchievementType.DealDamage, damage);
        quest.UpdateQuest(QuestType.DealDamage, damage, 0);

        if (curHealth <= 0)
            Die(playFX);
    }

    /// <summary>
    /// The reward and LevelRecord use the beaten level and stage, so they must come before the
    /// stage is advanced.
    /// </summary>
    void Die(bool playFX)
    {
        if (coro != null)
        {
            StopCoroutine(coro);
            coro = null;
        }

        isDead = true;
        healthText.text = "0";

        if (playFX)
            particle.Play();
        
        // BossReward is called twice here, and both calls give the same value because the stage
        // has not yet changed.
        Currency.AddGold(BossReward(), playFX);
        StartCoroutine(ftg.ShowGoldText(transform, BossReward()));
        pd.LevelRecord(curLevel, curStage);

        curStage++;
        // After stage 10 the boss moves to stage 1 of the next level.
        if (curStage > maxStage)
        {
            curStage = 1;
            curLevel++;
        }
        pm.UpdatePrestige();
        // Builds and shows the next boss at once, which also clears isDead.
        ConfigBoss();

        quest.UpdateQuest(QuestType.KillBoss, 1, 0);
        quest.UpdateQuest(QuestType.KillMonster, 1, 0);
    }

    /// <summary>
    /// Each pass hits the current boss with all remaining damage and subtracts only the health it
    /// had, so any excess carries to the next boss; 120 damage against 50 health kills it and
    /// leaves 70, and the loop stops once a boss survives and the remainder goes to zero or below.
    /// </summary>
    public void SkipAhead(double amt)
    {
        double damage = amt;
        while (damage > 0)
        {
            float health = curHealth;
            TakeDamage((float)damage,false,false);
            damage -= health;
        }
        offline.UpdateUI();
    }

    public float BossReward()
    {
        // Equals (level − 1) × 10 + stage, so level 1 stage 1 pays 10 gold and level 2 stage 3
        // pays 13 × 10 = 130.
        int mul = (curLevel * maxStage + curStage) - maxStage;
        return baseGold * mul;
    }

    /// <summary>
    /// Snaps the model to white, then fades back to col over 0.2 seconds.
    /// </summary>
    IEnumerator FlashColor()
    {
        Color newColor = Color.white;
        curMat.color = newColor;

        float ElapsedTime = 0.0f;
        float TotalTime = 0.2f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            // On the last frame the ratio can pass 1, and Color.Lerp clamps it, so the fade ends
            // exactly on col.
            curMat.color = Color.Lerp(newColor, col, (ElapsedTime / TotalTime));            
            yield return null;
        }

        coro = null;
    }

    private void FloatingDamageText(float amt, bool crit)
    {
        pool.RequestGameObject("FloatingDamageText").GetComponent<FloatingText>().Setup(amt, crit);
    }

    public void Save_Boss()
    {
        BossData bd = new BossData();
        bd.curLevel_data = curLevel;
        bd.curStage_data = curStage;
        bd.maxHealth_data = maxHealth;
        bd.curHealth_data = curHealth;
        bd.bossModel_data = bossModel;
        // The tint is stored as four ints in r, g, b, a order, and Load_Boss reads them back in
        // that order.
        int[] color = new int[4];
        color[0] = col.r;
        color[1] = col.g;
        color[2] = col.b;
        color[3] = col.a;
        bd.color_data = color;

        IO.Save(bd, "boss_data.bin");
    }

    void Load_Boss()
    {
        BossData bd = IO.Load<BossData>("boss_data.bin");

        curLevel = bd.curLevel_data;
        curStage = bd.curStage_data;
        maxHealth = bd.maxHealth_data;
        curHealth = bd.curHealth_data;
        bossModel = bd.bossModel_data;
        col = new Color32((byte)bd.color_data[0], (byte)bd.color_data[1], (byte)bd.color_data[2], (byte)bd.color_data[3]);

        // True keeps the saved model and tint instead of rolling new ones.
        SpawnBoss(true);
    }

    void OnApplicationQuit()
    {
        Save_Boss();
    }
}

[System.Serializable]
public class BossData
{
    public int curLevel_data;
    public int curStage_data;
    public float maxHealth_data;
    public float curHealth_data;
    public int bossModel_data;
    public int[] color_data;
}
