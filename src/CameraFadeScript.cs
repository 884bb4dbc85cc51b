using UnityEngine;

/// <summary>
/// On the main camera: FadeOut covers the screen with the fade texture over half a second;
/// SetTexture chooses that texture.
/// </summary>
[System.Serializable]
public class CameraFadeScript : MonoBehaviour {
	public Texture2D fadeTexture;
	public float fadeTime = 0.5f;
	float alpha = 0.0f;
	bool fading = false;

	public virtual void FadeOut() {
		fading = true;
	}

	public virtual void SetTexture(Texture2D tex) {
		fadeTexture = tex;
	}

	public virtual void OnGUI() {
		if (fading && Event.current.type == EventType.Repaint) {
			alpha += Time.deltaTime / fadeTime;
			if (alpha > 1.0f) alpha = 1.0f;
		}
		if (alpha <= 0.0f) return;
		GUI.depth = -10;
		GUI.color = new Color(1, 1, 1, alpha);
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
	}
}
