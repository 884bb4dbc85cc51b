/// <summary>
/// A serializable shop entry: two strings, a cost, a count and a ShopItemType.
/// </summary>
[System.Serializable]
public class ShopListClass {
	public string itemName;
	public string itemText;
	public int cost;
	public int count;
	public ShopItemType type;
}
