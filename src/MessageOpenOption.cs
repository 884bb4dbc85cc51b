/// <summary>
/// Carries an index; idx is assigned before Send is called, so it travels with the message.
/// </summary>
public class MessageOpenOption : Message {
	public int idx;

	public MessageOpenOption(int idx) : base("option", "OpenOption") {
		this.idx = idx;
		Send();
	}
}
