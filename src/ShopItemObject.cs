/*
 * A clickable shop entry that shows an icon, name, description, price and stack count, and hands
 * purchases to ShopManager. Setup fills it either as a monster entry (no upgrade) or as an upgrade
 * entry. A left click buys only when the entry is interactive and its price is within
 * Currency.gold. Upgrade entries raise curStack before calling BuyUpgrade, which charges using
 * curStack - 1, and switch to a MAX label once the stack is full.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopItemObject : MonoBehaviour, IPointerClickHandler {

	ShopManager shopManager;

    [SerializeField] Image icon;
    [SerializeField] Text nameText, descText, quantityText, priceText;

	int id;
	public float price;
	public ShopType.shopType shopType;
	public Upgrade upgrade;
	public bool interactive = true;

	void Awake(){
		shopManager = GameObject.Find("Managers").GetComponent<ShopManager>();
	}

    public void OnPointerClick(PointerEventData eventData){
        if (eventData.button == PointerEventData.InputButton.Left){
            if(interactive && price <= Currency.gold){
            	if(shopType == ShopType.shopType.Monster){
					shopManager.Buy(id, this);
				}
				else if(shopType == ShopType.shopType.Upgrade && upgrade.curStack < upgrade.maxStack){
					// The increment must come before BuyUpgrade: that method charges for curStack
					// - 1 and prices the next stack at curStack.
					upgrade.curStack++;
					shopManager.BuyUpgrade(this);
					if(upgrade.curStack == upgrade.maxStack){
						DeactivateObject();
					}
				}
        	}
        }
    }

	public void Setup(int _id, string _name, string _desc, float _price, Sprite _sprite, ShopType.shopType _shopType, Upgrade _upgrade){
		id = _id;
		price = _price;
		shopType = _shopType;
		upgrade = _upgrade;

        icon.sprite = _sprite;
        nameText.text = _name;
        descText.text = _desc;
        priceText.text = NumberFormat.FormatNumber(_price);

        // A null upgrade marks a monster entry, which shows no stack count.
        if(_upgrade != null){
            icon.material = null;
        	quantityText.text = _upgrade.curStack + " / " + _upgrade.maxStack;
        	if(_upgrade.curStack >= _upgrade.maxStack){
           		DeactivateObject();
        	}
        }
        else{
        	quantityText.text = string.Empty;
        }
	}

	public void ToggleInteractive(bool enabled){
		// A maxed upgrade keeps its MAX label and non-interactive state whatever the caller
		// passes.
		if (shopType == ShopType.shopType.Upgrade && upgrade.curStack == upgrade.maxStack)
			return;

		interactive = enabled;

		if (enabled) {
			priceText.text = NumberFormat.FormatNumber(price);
			if (shopType == ShopType.shopType.Monster){
				quantityText.text = string.Empty;
			}
			else{
				quantityText.text = upgrade.curStack + " / " + upgrade.maxStack;
			}
		}
		else{
			// Unity rich-text tags paint the price red while the entry is disabled.
			priceText.text = "<color=red>" + NumberFormat.FormatNumber(price) + "</color>";
			if (shopType == ShopType.shopType.Monster){
				quantityText.text = "<color=red>No free slot</color>";
			}
			else{
				quantityText.text = "<color=red>Locked</color>";
			}
		}
	}

	/// <summary>
	/// Marks the entry as finished: clicks are ignored from now on and the price text becomes MAX.
	/// </summary>
	void DeactivateObject(){
		interactive = false;
        priceText.text = "<color=orange>MAX</color>";
	}

	public void UpdateItem(float _price){
		price = _price;
        priceText.text = NumberFormat.FormatNumber(_price);
		if(shopType == ShopType.shopType.Upgrade){
            quantityText.text = upgrade.curStack + " / " + upgrade.maxStack;
        }
	}

    /// <summary>
    /// Green when current gold covers the price, red otherwise; callers rerun this after gold
    /// changes.
    /// </summary>
    public void SetColor(){
        if(price <= Currency.gold)priceText.color = Color.green;
        else priceText.color = Color.red;
    }
}
