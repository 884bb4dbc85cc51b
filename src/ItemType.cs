/// <summary>
/// Numbered as the cases of RocketControlScript.SetItem(int); 21 and 22 have no name there.
/// </summary>
public enum ItemType {
	Missile = 0,
	BigCandy = 1,
	Bomb = 2,
	Life = 3,
	LuckyChance = 4,
	TripleMissile = 5,
	MachineGun = 6,
	Laser = 7,
	MultiBonus = 8,
	Shield = 9,
	BlackHole = 10,
	AllCarrot = 11,
	Vaccum = 12,
	Missile_2X = 13,
	TripleMissile_2X = 14,
	MachineGun_2X = 15,
	Laser_2X = 16,
	Vaccum_2X = 17,
	BoosterCharge = 18,
	HpDouble = 19,
	ChargeDouble = 20,
	None = 23
}
