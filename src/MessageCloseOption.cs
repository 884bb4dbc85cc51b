/// <summary>
/// The constructor sends it at once on the "option" channel.
/// </summary>
public class MessageCloseOption : Message {
	public MessageCloseOption() : base("option", "CloseOption") {
		Send();
	}
}
