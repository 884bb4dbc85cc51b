/// <summary>
/// Carries idx, which is assigned before Send so it goes out with the message.
/// </summary>
public class MessageUpdateCarrot : Message {
	public int idx;

	public MessageUpdateCarrot(int idx) : base("UpdateCarrot", "UpdateCarrot") {
		this.idx = idx;
		Send();
	}
}
