/// <summary>
/// Sent on construction, with both channel and name "CharacterBuy"; PopUpScript raises it on Yes.
/// </summary>
public class MessageCharacterBuy : Message {
	public MessageCharacterBuy() : base("CharacterBuy", "CharacterBuy") {
		Send();
	}
}
