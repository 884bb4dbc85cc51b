/// <summary>
/// Sent on "option"; PopUpScript raises it for both the web-rank question and the account question.
/// </summary>
public class MessageOpenWebServer : Message {
	public MessageOpenWebServer() : base("option", "OpenWebServer") {
		Send();
	}
}
