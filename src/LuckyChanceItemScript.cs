/// <summary>
/// The lucky chance mark shows like any item mark.
/// </summary>
[System.Serializable]
public class LuckyChanceItemScript : ItemScript {
}
