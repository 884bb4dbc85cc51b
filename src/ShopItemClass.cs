/*
 * Serializable shop item entry: type, cost, count, paddingValue and itemText.
 */
using UnityEngine;

[System.Serializable]
public class ShopItemClass
{
	public ShopItemType type;
	public int cost;
	public int count;
	public int paddingValue;
	public string itemText;

	public ShopItemClass()
	{
	}
}
