/// <summary>
/// The x2 or x3 mark: the score multiplier lasts as long as the mark (showTime), then goes back to 1.
/// </summary>
[System.Serializable]
public class MultiplyItemScript : ItemScript {
	public override void SetLeave() {
		base.SetLeave();
		GameGlobal.scoreMultiply = 1;
		new MessageMultiplySetLeave();
	}
}
