/// <summary>
/// ItemScript sends this on "player" after its shield takes an obstacle.
/// </summary>
public class MessageShieldSetLeave : Message {
	public MessageShieldSetLeave() : base("player", "ShieldSetLeave") {
		Send();
	}
}
