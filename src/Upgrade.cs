/// <summary>
/// One upgrade's data: identity, optional parent (-1 means none), stack count and limit, pricing
/// and effect; SavedUpgrades keeps only uid and stack.
/// </summary>
[System.Serializable]
public class Upgrade{
    public int id;
    public int uid;
    public int parent;
    public int curStack;
    public int maxStack;
    public string upName;
    public string description;
    public float price;
    public float priceInc;
    public float effect;
    public string icon;
}

[System.Serializable]
public class SavedUpgrades{
    public int uid;
    public int curStack;
}
