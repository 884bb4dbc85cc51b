/// <summary>
/// A treasure chest moves and shows like any bonus item.
/// </summary>
[System.Serializable]
public class TreasureScript : BonusScript {
}
