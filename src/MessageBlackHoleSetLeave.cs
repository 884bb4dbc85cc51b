/// <summary>
/// Created only to be sent: the constructor calls Send on channel "player".
/// </summary>
public class MessageBlackHoleSetLeave : Message {
	public MessageBlackHoleSetLeave() : base("player", "BlackHoleSetLeave") {
		Send();
	}
}
