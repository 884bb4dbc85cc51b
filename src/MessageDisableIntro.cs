/// <summary>
/// Sent on construction over "intro"; PopUpScript raises it after saving introSkip.
/// </summary>
public class MessageDisableIntro : Message {
	public MessageDisableIntro() : base("intro", "DisableIntro") {
		Send();
	}
}
