/// <summary>
/// An empty enum: like ShopCharacterType, it names no values.
/// </summary>
public enum ShopThemeType {
}
