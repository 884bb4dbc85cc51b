/// <summary>
/// PopUpScript sends this after Yes on the theme unlock question.
/// </summary>
public class MessageThemeBuy : Message {
	public MessageThemeBuy() : base("ThemeBuy", "ThemeBuy") {
		Send();
	}
}
