/// <summary>
/// PopUpScript sends it on "network" right after turning the network on.
/// </summary>
public class MessageNetworkStateChange : Message {
	public MessageNetworkStateChange() : base("network", "NetworkStateChange") {
		Send();
	}
}
