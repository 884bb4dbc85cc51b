/// <summary>
/// A lasting item's mark, placed like any item mark.
/// </summary>
[System.Serializable]
public class ItemMarkMoveObject : ItemScript {
}
