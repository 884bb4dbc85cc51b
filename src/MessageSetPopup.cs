/// <summary>
/// key selects PopUpScript's text and value fills its {0}; both are set before Send.
/// </summary>
public class MessageSetPopup : Message {
	public string key;
	public string value;

	public MessageSetPopup(string key, string value) : base("popup", "SetPopup") {
		this.key = key;
		this.value = value;
		Send();
	}
}
