/// <summary>
/// Sent on construction; PopUpScript raises it when Yes answers the carrot shortage.
/// </summary>
public class MessageOpenIAP : Message {
	public MessageOpenIAP() : base("OpenIAP", "OpenIAP") {
		Send();
	}
}
