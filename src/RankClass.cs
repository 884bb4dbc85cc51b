/// <summary>
/// A serializable wrapper holding a single integer score array.
/// </summary>
[System.Serializable]
public class RankClass {
	public int[] score;
}
