/*
 * Turns pointer presses into game actions unless the pointer is over UI. A press casts a ray
 * against layer and acts on the hit tag: it attacks the boss, pops a coin for gold, opens a crate
 * into a monster, or marks a monster for selection. A monster is selected only if the button is
 * released within 0.1 seconds of the press. While the button is held and the player's holdToClick
 * is on, the boss is attacked again each time clickInterval has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Click : MonoBehaviour
{    
    Boss boss;
    Camera cam;
    PlayerData pd;
    MonsterManager mm;
    BoostManager bm;
    Quest quest;
    SelectUnit su;
    FloatingTextGold ftg;
    Achievements achievements;
    
    Monster tempMonster;
    RectTransform mouse;
    Animation mouseAnim;

    public LayerMask layer;
    /// <summary>
    /// Maximum raycast distance in world units.
    /// </summary>
    int range = 100;
    /// <summary>
    /// Minimum seconds between held attacks; a normal click also sets it, so a hold that follows a
    /// click waits 0.4 seconds.
    /// </summary>
    float clickInterval = 0.4f;
    float clickTime;
    /// <summary>
    /// Time of the latest press, compared on release to tell a tap from a hold.
    /// </summary>
    float clicked;
    bool clickedMonster;

    void Awake()
    {        
        boss = GameObject.Find("StageBoss").GetComponent<Boss>();
        cam = Camera.main;
        pd = GetComponent<PlayerData>();
        mm = GameObject.Find("Managers").GetComponent<MonsterManager>();
        bm = GameObject.Find("Managers").GetComponent<BoostManager>();
        quest = GameObject.Find("Managers").GetComponent<Quest>();
        su = GetComponent<SelectUnit>();
        ftg = GameObject.Find("Canvas/UI/Utility/CoinParent/FloatingCoinText").GetComponent<FloatingTextGold>();
        achievements = GameObject.Find("Managers").GetComponent<Achievements>();
        mouse = GameObject.Find("Canvas/UI/Utility/Mouse/MouseImage").GetComponent<RectTransform>();
        mouseAnim = mouse.GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        // Presses over UI, by mouse or by the first touch, are ignored entirely.
        if (EventSystem.current.IsPointerOverGameObject() 
            || (Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
            return;

        if (Input.GetMouseButtonDown(0))
        {
            clicked = Time.time;
            clickedMonster = false;
            TheRay();
        }
        else if (Input.GetMouseButton(0) && pd.holdToClick)
        {
            HoldTheRay();
        }

        // A release within 0.1 seconds selects the pending monster; a slower release drops it
        // without selecting.
        if (Input.GetMouseButtonUp(0) && Time.time - clicked < 0.1 && clickedMonster)
        {            
            su.SetTarget(tempMonster.transform, tempMonster.monsterType);
            clickedMonster = false;
            tempMonster = null;
        }
        else if (Input.GetMouseButtonUp(0) && Time.time - clicked >= 0.1 && clickedMonster)
        {
            clickedMonster = false;
            tempMonster = null;
        }
    }

    private void AttackBoss()
    {
        bool crit = false;
        // Integer arguments give 0 to 99, so a CritChance of 25 crits on 0 to 24, which is 25
        // percent.
        float randomChance = Random.Range(0, 100);
        // Click damage is doubled while a damage boost is active, then passed through the player's
        // power multiplier.
        float dmg = pd.PowerMultiplier(pd.ClickDmg * bm.GetDamageBoost());
        if (randomChance < pd.CritChance)
        {
            dmg *= pd.CritMulti;
            crit = true;            
        }
        
        pd.totalClicks++;
        
        boss.TakeDamage(dmg, crit, true);
        quest.UpdateQuest(QuestType.ClickBoss, 1, 0);
        quest.UpdateQuest(QuestType.ClickMonster, 1, 0);
        achievements.GetAchievementProgress(AchievementType.ClickBoss, 1);
    }

    private void TheRay()
    {
        RaycastHit hit;
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, range, layer))
        {
            if (hit.transform.tag == "Boss")
            {                
                clickTime = Time.time + clickInterval;
                AttackBoss();                
                ShowMouseClick(hit.point);
            }
            else if(hit.transform.tag == "Coin")
            {
                // Coins pay 10 to 99 percent of the current boss reward; with a reward of 130 and
                // mul 37, 1.3 × 37 = 48.1 is floored to 48.
                int mul = Random.Range(10, 100);
                float reward = Mathf.Floor(boss.BossReward() / 100 * mul);                
                Currency.AddGold(reward, true);
                StartCoroutine(ftg.ShowGoldText(hit.transform, reward));                
                hit.transform.gameObject.SetActive(false);
                achievements.GetAchievementProgress(AchievementType.PopCoin, 1);
            }
            else if(hit.transform.tag == "Crate")
            {
                // The crate is replaced by the player's crate monster at the crate's position.
                mm.SpawnMob(pd.crateMobId, hit.transform.position);
                hit.transform.gameObject.SetActive(false);
                mm.CountMobs(false);
                achievements.GetAchievementProgress(AchievementType.PopCrate, 1);
            }
            else if(hit.transform.tag == "Monster")
            {
                // Selection waits for the release check in Update.
                tempMonster = hit.transform.GetComponent<Monster>();
                clickedMonster = true;
            }
        }
        else
        {
            // A press that hits nothing on the layer clears the current target.
            su.SetTarget(null, null);
        }
    }

    private void HoldTheRay()
    {
        RaycastHit hit;
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, range, layer))
        {
            // Held attacks only hit the boss; coins, crates and monsters need a fresh press.
            if (hit.transform.tag == "Boss" && Time.time >= clickTime)
            {                
                clickTime = Time.time + clickInterval;
                AttackBoss();
            }
        }
    }
    
    public void ShowMouseClick(Vector3 target)
    {
        // Moves the on-screen click marker to the hit point and replays its animation.
        mouse.anchoredPosition = WorldToScreenPoint.Instance.GetScreenPosition(target);
        mouseAnim.Play();
    }
}
