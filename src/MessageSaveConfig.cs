/// <summary>
/// Nothing listens for this one: making it saves Config.
/// </summary>
public class MessageSaveConfig : Message {
	public MessageSaveConfig() : base("config", "SaveConfig") {
		Config.SaveConfig();
	}
}
