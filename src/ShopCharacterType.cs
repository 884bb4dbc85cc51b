/// <summary>
/// Declares no members, so every value of this enum is an unnamed number.
/// </summary>
public enum ShopCharacterType {
}
