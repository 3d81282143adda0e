/*
 * Builds a fixed list of upgrades, restores saved stack counts and spawns one ShopItemObject per
 * upgrade. Each price is price * priceInc^curStack. An upgrade with a parent stays locked until
 * that parent has at least one stack; CheckLock enforces this and stops checking once everything
 * is unlocked. CheckShopItems colors the prices and shows the badge when some unlocked, non-maxed
 * upgrade is affordable. On quit, only upgrades with a nonzero stack are saved, keyed by uid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour {

    SpriteManager spriteManager;

    [SerializeField] GameObject upgradeNotification, upgradeShopItem;
    [SerializeField] Transform shopParent;

    bool allUnlocked;

    List<Upgrade> baseUpgrades = new List<Upgrade>();
    List<SavedUpgrades> savedUpgrades = new List<SavedUpgrades>();
    List<ShopItemObject> shopObjects = new List<ShopItemObject>();

    void Awake(){
        spriteManager = GetComponent<SpriteManager>();

        AddUpgrades();

        // Runs after AddUpgrades, so saved stacks are written onto the freshly built upgrade
        // objects before any entries are spawned.
        if(IO.FileExist("upgrade_data.bin")){
            Load_Upgrades();
        }
        PopulateUpgrades();

        CheckShopItems();
    }

    void AddUpgrades(){
        //int _id, int _uid, int _parent, int _max, string _name,                           string _desc,                                                       float _price, float _priceInc, float _effect
        CreateUpgrade(0,    0,      -1,     1000,  "Click Damage",                          "Increase your click damage by 1.",                                 50f,    1.05f,    1f);
        CreateUpgrade(1,    1,      -1,     100,    "Critical Chance",                      "Increase your critical chance.",                                   1000f,  1.1f,     1f);
        CreateUpgrade(2,    2,      -1,     20,     "Critical Multiplier",                  "Increase your critical damage.",                                   5000f,  1.5f,     0.2f);

        CreateUpgrade(3,    3,      -1,     1,      "Hold To Click",                        "Enables holding down to attack boss.",                             5000f,  1f,       1f);

        // Crate Level and Crate Timer name id 4 as their parent, so they stay locked until Unlock
        // Monster Crate has been bought.
        CreateUpgrade(4,    4,      -1,     1,      "Unlock Monster Crate",                 "Spawns free monster crate.",                                       2500f,  1f,       0f);
        // With a factor of 2, the second crate level costs 50000 * 2 = 100000.
        CreateUpgrade(5,    5,      4,      4,      "Monster Crate Level",                  "Increases the monsters level in crates.",                          50000f, 2f,       1f);
        CreateUpgrade(6,    6,      4,      50,     "Monster Crate Timer",                  "Decrease the timer before a crate spawns.",                        1000f,  1.1f,     1f);

        CreateUpgrade(7,    7,      -1,     1,      "Auto Merger",                          "Colliding monster of same level will auto merg.",                  100000f,1f,       1f);
        CreateUpgrade(8,    8,      -1,     15,     "Monster Slot",                         "Adds additional monster slot.",                                    20000f, 2f,       1f);
        
        // An effect of 3600 per stack matches the one hour per stack in the description, counted
        // in seconds.
        CreateUpgrade(9,    9,      -1,     20,     "Offline Time",                         "Adds additional hour to your offline time.",                       250000f,2f,       3600f);
        CreateUpgrade(10,   10,     -1,     6,      "Offline Effectiveness",                "Adds additional 10% effectiveness of your monsters offline.",      250000f,2f,       0.1f);
    }

    /// <summary>
    /// uid is the key used in the save file; id selects the icon and also serves as the list
    /// position.
    /// </summary>
    void CreateUpgrade(int _id, int _uid, int _parent, int _max, string _name, string _desc, float _price, float _priceInc, float _effect){
        Upgrade upg = new Upgrade();
        upg.id = _id;
        upg.uid = _uid;
        upg.parent = _parent;
        upg.maxStack = _max;
        upg.upName = _name;
        upg.description = _desc;
        upg.price = _price;
        upg.priceInc = _priceInc;
        upg.effect = _effect;
        upg.icon = string.Empty;
        baseUpgrades.Add(upg);
    }

    public void CheckShopItems(){
        for(int i = 0; i < shopObjects.Count; i++){
            shopObjects[i].SetColor();
        }
        for(int i = 0; i < shopObjects.Count; i++){
            // Counts only entries that are affordable, unlocked and below their stack limit.
            if(shopObjects[i].price <= Currency.gold && shopObjects[i].interactive && shopObjects[i].upgrade.curStack < shopObjects[i].upgrade.maxStack){
                upgradeNotification.SetActive(true);
                return;
            } 
        }
        upgradeNotification.SetActive(false);
    }

    /// <summary>
    /// Indexes by list position, which equals id for the upgrades built here.
    /// </summary>
    public int CheckUpgradeStackSize(int id){
        return baseUpgrades[id].curStack;
    }

    void PopulateUpgrades(){
        for(int i = 0; i < baseUpgrades.Count; i++){
            // For example, Monster Slot with 3 stacks is listed at 20000 * 2^3 = 160000.
            float price = baseUpgrades[i].price * (Mathf.Pow(baseUpgrades[i].priceInc, baseUpgrades[i].curStack));
            SpawnShopUpgradeItem(baseUpgrades[i].id, baseUpgrades[i].upName, baseUpgrades[i].description, price, baseUpgrades[i]);
        }
        CheckLock();
    }

    void SpawnShopUpgradeItem(int _id, string _name, string _desc, float _price, Upgrade _upgrade){
        Sprite sprite = spriteManager.GetSprite(_id, IconType.Upgrade);
        GameObject go = Instantiate(upgradeShopItem, shopParent);
        go.GetComponent<ShopItemObject>().Setup(_id, _name, _desc, _price, sprite, ShopType.shopType.Upgrade, _upgrade);
        shopObjects.Add(go.GetComponent<ShopItemObject>());
    }

    public void CheckLock(){
        // Once a pass finds nothing locked, the flag stays set and later calls return at once.
        if(allUnlocked) 
            return;

        allUnlocked = true;

        for(int i = 0; i < baseUpgrades.Count; i++){
            // parent is used as an index into baseUpgrades, and shopObjects[i] pairs with
            // baseUpgrades[i] because PopulateUpgrades adds them in the same order.
            if(baseUpgrades[i].parent != -1 && baseUpgrades[baseUpgrades[i].parent].curStack == 0){
                shopObjects[i].ToggleInteractive(false);
                allUnlocked = false;
            }
            else{
                shopObjects[i].ToggleInteractive(true);
            }
        }
    }

    void OnApplicationQuit(){
        Save_Upgrades();
    }

    public void Save_Upgrades(){
        // Rebuilt from scratch so that repeated saves don't duplicate entries.
        savedUpgrades.Clear();
        for(int i = 0; i < baseUpgrades.Count; i++){
            if(baseUpgrades[i].curStack != 0){
                SavedUpgrades upg = new SavedUpgrades();
                upg.uid = baseUpgrades[i].uid;
                upg.curStack = baseUpgrades[i].curStack;
                savedUpgrades.Add(upg);
            }
        }

        UpgradeData data = new UpgradeData(){
            savedUpgrades_data = savedUpgrades
        };
        IO.Save(data, "upgrade_data.bin");
    }
    void Load_Upgrades(){
        UpgradeData data = IO.Load<UpgradeData>("upgrade_data.bin");
        // Saved uids that match no upgrade are ignored, and unmatched upgrades keep a stack of 0.
        savedUpgrades = data.savedUpgrades_data;
        
        for(int i = 0; i < savedUpgrades.Count; i++){
            for(int u = 0; u < baseUpgrades.Count; u++){
                if(savedUpgrades[i].uid == baseUpgrades[u].uid){
                    baseUpgrades[u].curStack = savedUpgrades[i].curStack;
                    break;
                }
            }
        }
    }
}

[System.Serializable]
public class UpgradeData{
    public List<SavedUpgrades> savedUpgrades_data;
}
