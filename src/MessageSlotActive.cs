/// <summary>
/// Sent on construction; PopUpScript raises it when Yes answers the slot purchase question.
/// </summary>
public class MessageSlotActive : Message {
	public MessageSlotActive() : base("SlotActive", "SlotActive") {
		Send();
	}
}
