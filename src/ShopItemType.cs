/// <summary>
/// The same numbers as ItemType, so a shop item's value is also its ItemType and texture index.
/// </summary>
public enum ShopItemType {
	BoosterCharge = 18,
	HpDouble = 19,
	ChargeDouble = 20,
	None = 23
}
