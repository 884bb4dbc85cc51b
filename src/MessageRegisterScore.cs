/// <summary>
/// PopUpScript sends it on "option" after enabling the network.
/// </summary>
public class MessageRegisterScore : Message {
	public MessageRegisterScore() : base("option", "RegisterScore") {
		Send();
	}
}
