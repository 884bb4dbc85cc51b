using UnityEngine;

[System.Serializable]
public class TreasureGroup {
	public string name;
	/// <summary>
	/// An int with no checks here; nothing keeps it within 0 to 100 or makes the groups add up to
	/// 100.
	/// </summary>
	public int percentage;
}
