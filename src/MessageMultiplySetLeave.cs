/// <summary>
/// MultiplyItemScript sends this on "player" when the score multiplier resets to 1.
/// </summary>
public class MessageMultiplySetLeave : Message {
	public MessageMultiplySetLeave() : base("player", "MultiplySetLeave") {
		Send();
	}
}
