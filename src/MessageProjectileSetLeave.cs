/// <summary>
/// MissileSpawnScript.StopFire sends this on "player" whenever firing stops.
/// </summary>
public class MessageProjectileSetLeave : Message {
	public MessageProjectileSetLeave() : base("player", "ProjectileSetLeave") {
		Send();
	}
}
