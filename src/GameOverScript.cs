using UnityEngine;

/// <summary>
/// The game-over object: StartEffect shows the game-over text, and the high-score effect for a new
/// best score.
/// </summary>
[System.Serializable]
public class GameOverScript : MonoBehaviour {
	public Transform highScoreText;

	public virtual void StartEffect(bool highScore) {
		renderer.enabled = true;
		if (highScore) highScoreText.SendMessage("StartEffect");
	}
}
