/// <summary>
/// TwitterScript listens on "twitter" and has a _PostTwitter method for this name.
/// </summary>
public class MessagePostTwitter : Message {
	public MessagePostTwitter() : base("twitter", "PostTwitter") {
		Send();
	}
}
