using UnityEngine;

/// <summary>
/// Enabled while the game is paused: time stands still until its Resume button ends the pause.
/// </summary>
[System.Serializable]
public class GamePauseScript : MonoBehaviour {
	public GUIStyle GuiStylePauseBG;
	public GUIStyle GuiStyleResumeButton;

	public virtual void Update() {
		Time.timeScale = 0.0f;
	}

	public virtual void OnGUI() {
		GUI.depth = -1;
		GUI.Box(new Rect(Screen.width / 2 - 120, Screen.height / 2 - 60, 240, 120), "PAUSE", GuiStylePauseBG);
		if (GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height / 2, 120, 40), "Resume", GuiStyleResumeButton)) {
			Time.timeScale = 1.0f;
			enabled = false;
		}
	}
}
