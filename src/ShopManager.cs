/*
 * Runs the monster shop. Each monster type gets one ShopItem that records its base price and how
 * many have been bought, and every purchase multiplies the next price by priceInc. Init reads
 * monsterManager.monsterTypes; it builds the items, overlays saved data, spawns one ShopItemObject
 * per item and refreshes the badge. Buy and BuyUpgrade are reached from ShopItemObject clicks.
 * Each deducts gold, updates the clicked entry's price and applies its effect. Each then rechecks
 * both shops so that their colors and badges match the new gold total. Quantities and prices are
 * saved on quit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {

	MonsterManager monsterManager;
    SpriteManager spriteManager;
    UpgradeManager um;
    PlayerData pd;
    Quest quest;
    Achievements achi;

    [SerializeField] Transform shopTab;
    [SerializeField] GameObject shopItemPrefab, shopNotification;

    List<ShopItem> shopItems = new List<ShopItem>();
    List<ShopItemObject> shopObjects = new List<ShopItemObject>();

	/// <summary>
	/// Growth factor per purchase; for example, a base price of 100 becomes 100 * 1.2^2 = 144 after
	/// two buys.
	/// </summary>
	float priceInc = 1.2f;

	public void Init(){
        monsterManager = GetComponent<MonsterManager>();
        spriteManager = GetComponent<SpriteManager>();
        um = GetComponent<UpgradeManager>();
        pd = GameObject.Find("Player").GetComponent<PlayerData>();
        quest = GetComponent<Quest>();
        achi = GetComponent<Achievements>();

        CreateShopItems();

        // Loading comes after creation, so saved entries can only update ids that already exist in
        // monsterTypes.
        if(IO.FileExist("shop_data.bin")){
            Load_Shop();
        }

		PopulateShop();
        CheckShopItems();
	}

	void CreateShopItems (){
        foreach(MonsterType type in monsterManager.monsterTypes){
            AddShopItem(type.id, type.price);
        }
    }

    void AddShopItem(int _id, float _price){
        ShopItem item = new ShopItem();
        item.id = _id;
        item.quantity = 0;
        item.price = _price;
        shopItems.Add(item);
    }

	void PopulateShop(){
		for(int i = 0; i < shopItems.Count; i++){
			MonsterType type = null;
			for (int m = 0; m < monsterManager.monsterTypes.Length; m++){
				if(monsterManager.monsterTypes[m].id == shopItems[i].id){
					type = monsterManager.monsterTypes[m];
					break;
				}
			}

            // The current price is derived from the type's base price and the bought quantity
            // rather than stored.
            float price = type.price * (Mathf.Pow(priceInc, shopItems[i].quantity));
			// The icon is looked up by list position i, so icon order must follow monsterTypes
			// order.
			Sprite sprite = spriteManager.GetSprite(i, IconType.Monster);

			GameObject go = Instantiate(shopItemPrefab, shopTab);
			go.GetComponent<ShopItemObject>().Setup(shopItems[i].id, type.mobName, type.description, price, sprite, ShopType.shopType.Monster, null);
            shopObjects.Add(go.GetComponent<ShopItemObject>());
		}
	}

	public void Buy(int id, ShopItemObject shopitemObject){
		// Expects ids to start at 1 and to match list order, because id - 1 is used as the list
		// index.
		ShopItem shopitem = shopItems[id - 1];

		// Charges the current price before quantity rises. For example, with a base price of 100
		// and quantity 0, the charge is 100, and the entry then shows 120.
		Currency.RemoveGold(shopitem.price * (Mathf.Pow(priceInc, shopitem.quantity)));
		shopitem.quantity++;

        float price =  shopitem.price * (Mathf.Pow(priceInc, shopitem.quantity));
        shopitemObject.UpdateItem(price);

        // Spawns at the origin, using the same zero-based type index as the list lookup.
        monsterManager.SpawnMob(id - 1, Vector3.zero);
        // Buying the first monster type advances quests 1 and 8.
        if(id - 1 == 0){
            quest.UpdateQuest(1, 1, 0);
            quest.UpdateQuest(8, 1, 0);
        }
        CheckShopItems();
        um.CheckShopItems();

        achi.GetAchievementProgress(21, 1);
	}

    public void BuyUpgrade(ShopItemObject shopitemObject){
        Upgrade upgrade = shopitemObject.upgrade;

        // The click handler has already raised curStack, so the cost uses one stack less. For
        // example, the first Click Damage buy costs 50 * 1.05^0 = 50, and the next is shown at
        // 52.5.
        Currency.RemoveGold(upgrade.price * (Mathf.Pow(upgrade.priceInc, upgrade.curStack - 1)));

        float price =  upgrade.price * (Mathf.Pow(upgrade.priceInc, upgrade.curStack));
        shopitemObject.UpdateItem(price);

        // Effects are chosen by exact name, so any name here must match the strings used in
        // UpgradeManager.CreateUpgrade.
        if(upgrade.upName == "Click Damage"){
            pd.AddClickValues(upgrade.effect, 0, 0);
            quest.UpdateQuest(2, 1, 0);
        }
        else if(upgrade.upName == "Critical Chance"){
            pd.AddClickValues(0, upgrade.effect, 0);
        }
        else if(upgrade.upName == "Critical Multiplier"){
            pd.AddClickValues(0, 0, upgrade.effect);
        }

        else if(upgrade.upName == "Unlock Monster Crate"){
            pd.MonsterCrateValues(true, 0, 0);
            quest.UpdateQuest(12, 1, 0);
        }
        else if(upgrade.upName == "Monster Crate Level"){
            pd.MonsterCrateValues(false, (int)upgrade.effect, 0);
        }
        else if(upgrade.upName == "Monster Crate Timer"){
            pd.MonsterCrateValues(false, 0, upgrade.effect);
        }

        else if(upgrade.upName == "Auto Merger"){
            pd.autoMerge = true;
            pd.UpdateStatsText();
        }
        else if(upgrade.upName == "Monster Slot"){
            // Adds one slot, then recounts mobs so the slot limit takes effect at once.
            monsterManager.mobSlots++;
            monsterManager.CountMobs(true);
        }
        else if(upgrade.upName == "Offline Time"){
            pd.AddOffline(upgrade.effect, 0);
        }
        else if(upgrade.upName == "Offline Effectiveness"){
            pd.AddOffline(0, upgrade.effect);
        }
        else if(upgrade.upName == "Hold To Click"){
            pd.holdToClick = true;
            pd.UpdateStatsText();
        }

        // Both shops are refreshed, and upgrade locks rechecked, because gold and parent stacks
        // have changed.
        CheckShopItems();
        um.CheckShopItems();
        um.CheckLock();

        achi.GetAchievementProgress(81, 1);
    }

    /// <summary>
    /// Colors every price first, then shows the badge as soon as any monster is affordable; it is
    /// hidden only when none is.
    /// </summary>
    public void CheckShopItems(){
        for(int i = 0; i < shopObjects.Count; i++){
            shopObjects[i].SetColor();
        }
        for(int i = 0; i < shopObjects.Count; i++){
            if(shopObjects[i].price <= Currency.gold){
                shopNotification.SetActive(true);
                return;
            } 
        }
        shopNotification.SetActive(false);
    }

    /// <summary>
    /// Passes the flag through to every monster entry; false marks them red with the no-free-slot
    /// message.
    /// </summary>
    public void DisableMobShop(bool enabled){
        foreach(ShopItemObject item in shopObjects){
            item.ToggleInteractive(enabled);
        }
    }

    void OnApplicationQuit(){
        Save_Shop();
    }
    public void Save_Shop(){
        ShopData data = new ShopData(){
            shopItems_data = shopItems
        };
        IO.Save(data, "shop_data.bin");
    }
    /// <summary>
    /// Matches saved entries by id. Items with no saved match keep quantity 0 and their base price,
    /// and saved ids that no longer exist are ignored.
    /// </summary>
    void Load_Shop(){
        ShopData data = IO.Load<ShopData>("shop_data.bin");
        for(int i = 0; i < shopItems.Count; i++){
            for(int y = 0; y < data.shopItems_data.Count; y++){
                if(shopItems[i].id == data.shopItems_data[y].id){
                    shopItems[i].quantity = data.shopItems_data[y].quantity;
                    shopItems[i].price = data.shopItems_data[y].price;
                    break;
                }
            }
        }
    }
}

[System.Serializable]
public class ShopData{
    public List<ShopItem> shopItems_data;
}
