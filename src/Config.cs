/*
 * The static constructor runs LoadConfig before any field is first used, so callers read these
 * fields directly and change them in place. Each array element gets its own key, the name plus its
 * index, such as "slotType3". Changes stay in memory until SaveConfig, or SaveItemSlot for a
 * single slot, writes them and calls PlayerPrefs.Save.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's saved settings and progress. SaveConfig writes all of it through PlayerPrefs and
/// LoadConfig reads it back, with the first run's defaults for any key not yet saved.
/// </summary>
public static class Config {
	[Serializable]
	public class ItemSlotClass {
		public bool enable;
		public ShopItemType type = ShopItemType.None;
		public int count;
	}

	[Serializable]
	public class SoundClass {
		public bool isBGM;
		public bool isSE;
		public float soundVolume;
	}

	[Serializable]
	public class ScoreClass {
		/// <summary>
		/// The five best scores, highest first: GameGuiScript.SetGameOver inserts a new score in
		/// its place and drops the last one.
		/// </summary>
		public int[] scoreArray = new int[5];
		public int lastScore;
	}

	[Serializable]
	public class WebScoreInfoClass {
		public int rank;
		public string nickName;
		public int score;
	}

	public static int carrotCount;
	public static bool[] themeSlot = new bool[3];
	public static bool[] characterSlot = new bool[3];
	/// <summary>
	/// Holds five nulls until LoadConfig builds a fresh ItemSlotClass for each entry.
	/// </summary>
	public static ItemSlotClass[] slot = new ItemSlotClass[5];
	public static bool introSkip;
	public static int introSkipCount;
	public static bool firstRun;
	public static bool isFullScreen;
	public static bool enableNetwork;
	public static string MACAddress;
	public static SoundClass sound = new SoundClass();
	public static ScoreClass score = new ScoreClass();
	public static WebScoreInfoClass webScoreInfo = new WebScoreInfoClass();

	/// <summary>
	/// Static field initializers run before this constructor, so the arrays already have their
	/// lengths when LoadConfig loops over them.
	/// </summary>
	static Config() {
		LoadConfig();
	}

	public static void LoadConfig() {
		carrotCount = PlayerPrefs.GetInt("carrotCount", 0);
		// Only index 0 defaults to 1, so the first theme starts unlocked and the others stay
		// locked until a save says otherwise.
		for (int i = 0; i < themeSlot.Length; i++)
			themeSlot[i] = PlayerPrefs.GetInt("themeSlot" + i, i == 0 ? 1 : 0) == 1;
		for (int i = 0; i < characterSlot.Length; i++)
			characterSlot[i] = PlayerPrefs.GetInt("characterSlot" + i, i == 0 ? 1 : 0) == 1;
		// Every load replaces the slot objects, so references taken earlier keep their old values.
		// Only slot 0 starts enabled, and a slot whose type was never saved gets None (23).
		for (int i = 0; i < slot.Length; i++) {
			slot[i] = new ItemSlotClass();
			slot[i].enable = PlayerPrefs.GetInt("slotEnable" + i, i == 0 ? 1 : 0) == 1;
			slot[i].type = (ShopItemType)PlayerPrefs.GetInt("slotType" + i, (int)ShopItemType.None);
			slot[i].count = PlayerPrefs.GetInt("slotCount" + i, 0);
		}
		introSkip = PlayerPrefs.GetInt("introSkip", 0) == 1;
		introSkipCount = PlayerPrefs.GetInt("introSkipCount", 0);
		// firstRun reads true until a SaveConfig call stores it as false.
		firstRun = PlayerPrefs.GetInt("firstRun", 1) == 1;
		isFullScreen = PlayerPrefs.GetInt("isFullScreen", 0) == 1;
		enableNetwork = PlayerPrefs.GetInt("enableNetwork", 0) == 1;
		// The device's id for the web rank is made once and kept.
		MACAddress = PlayerPrefs.GetString("MACAddress", "");
		// A missing key yields the default "", so the first run creates a 32-hex-digit id with
		// Guid format "N". It saves that id at once, without waiting for SaveConfig.
		if (MACAddress == "") {
			MACAddress = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString("MACAddress", MACAddress);
			PlayerPrefs.Save();
		}
		sound.isBGM = PlayerPrefs.GetInt("isBGM", 1) == 1;
		sound.isSE = PlayerPrefs.GetInt("isSE", 1) == 1;
		sound.soundVolume = PlayerPrefs.GetFloat("soundVolume", 1.0f);
		for (int i = 0; i < score.scoreArray.Length; i++)
			score.scoreArray[i] = PlayerPrefs.GetInt("scoreArray" + i, 0);
		score.lastScore = PlayerPrefs.GetInt("lastScore", 0);
		// webRank defaults to -1 while no web rank has been stored.
		webScoreInfo.rank = PlayerPrefs.GetInt("webRank", -1);
		webScoreInfo.nickName = PlayerPrefs.GetString("webNickName", "");
		webScoreInfo.score = PlayerPrefs.GetInt("webScore", 0);
	}

	/// <summary>
	/// Writes every field under the keys that LoadConfig reads, and a single PlayerPrefs.Save at
	/// the end flushes them together.
	/// </summary>
	public static void SaveConfig() {
		PlayerPrefs.SetInt("carrotCount", carrotCount);
		for (int i = 0; i < themeSlot.Length; i++)
			PlayerPrefs.SetInt("themeSlot" + i, themeSlot[i] ? 1 : 0);
		for (int i = 0; i < characterSlot.Length; i++)
			PlayerPrefs.SetInt("characterSlot" + i, characterSlot[i] ? 1 : 0);
		// Slots go through WriteItemSlot, the same code SaveItemSlot uses, so both paths write the
		// same keys.
		for (int i = 0; i < slot.Length; i++)
			WriteItemSlot(i);
		PlayerPrefs.SetInt("introSkip", introSkip ? 1 : 0);
		PlayerPrefs.SetInt("introSkipCount", introSkipCount);
		PlayerPrefs.SetInt("firstRun", firstRun ? 1 : 0);
		PlayerPrefs.SetInt("isFullScreen", isFullScreen ? 1 : 0);
		PlayerPrefs.SetInt("enableNetwork", enableNetwork ? 1 : 0);
		PlayerPrefs.SetString("MACAddress", MACAddress);
		PlayerPrefs.SetInt("isBGM", sound.isBGM ? 1 : 0);
		PlayerPrefs.SetInt("isSE", sound.isSE ? 1 : 0);
		PlayerPrefs.SetFloat("soundVolume", sound.soundVolume);
		for (int i = 0; i < score.scoreArray.Length; i++)
			PlayerPrefs.SetInt("scoreArray" + i, score.scoreArray[i]);
		PlayerPrefs.SetInt("lastScore", score.lastScore);
		PlayerPrefs.SetInt("webRank", webScoreInfo.rank);
		PlayerPrefs.SetString("webNickName", webScoreInfo.nickName);
		PlayerPrefs.SetInt("webScore", webScoreInfo.score);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes only slot i and flushes. i must be 0 to 4, or slot[i] throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static void SaveItemSlot(int i) {
		WriteItemSlot(i);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sets the three keys of slot i without flushing; each caller decides when PlayerPrefs.Save
	/// runs.
	/// </summary>
	static void WriteItemSlot(int i) {
		PlayerPrefs.SetInt("slotEnable" + i, slot[i].enable ? 1 : 0);
		PlayerPrefs.SetInt("slotType" + i, (int)slot[i].type);
		PlayerPrefs.SetInt("slotCount" + i, slot[i].count);
	}
}
