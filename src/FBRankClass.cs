/// <summary>
/// Holds one ranking entry: an id string, a name and an integer score.
/// </summary>
public class FBRankClass {
	public string id;
	public string name;
	public int score;
}
