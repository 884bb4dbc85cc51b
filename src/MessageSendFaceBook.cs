/// <summary>
/// Sent on "option" when Yes answers the question about posting to Facebook.
/// </summary>
public class MessageSendFaceBook : Message {
	public MessageSendFaceBook() : base("option", "SendFaceBook") {
		Send();
	}
}
