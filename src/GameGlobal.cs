/// <summary>
/// State shared by the scenes of one run; nothing here is saved.
/// </summary>
public static class GameGlobal {
	public static int curThemaIdx = 0;
	public static int curCharacterIdx = 0;
	// Carrots that each of the three store products gives.
	public static int[] productCount = new int[] { 100, 250, 500 };
	public static float maxHPGage = 100;
	public static float boosterGage = 0;
	public static bool boosterCharge = false;
	public static float speed = 0;
	public static float scoreMultiply = 1;
	public static int scorePerItem = 10;
	public static float scoreMultiplyWithBigCandy = 10;
}
