/// <summary>
/// Nested enum of shop entry kinds, plus ShopItem, which holds a monster id, purchase count and
/// base price.
/// </summary>
[System.Serializable]
public class ShopType{
    public enum shopType: int{
        Monster = 0,
        Upgrade = 1,
        None = 2
    }
}
[System.Serializable]
public class ShopItem{
    public int id;
    public int quantity;
    public float price;
}
