/// <summary>
/// Ten character animation names, numbered 0 to 9 in declaration order.
/// </summary>
public enum CharaAnim {
	Idle1,
	Up,
	Damage,
	SpeedUp,
	SpeedDown,
	MachineGun,
	Missile,
	Laser,
	Vaccum,
	Eat
}
