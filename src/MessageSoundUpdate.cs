/// <summary>
/// Constructing it immediately sends the name "SoundUpdate" on channel "sound".
/// </summary>
public class MessageSoundUpdate : Message {
	public MessageSoundUpdate() : base("sound", "SoundUpdate") {
		Send();
	}
}
