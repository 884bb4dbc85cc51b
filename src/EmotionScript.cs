using UnityEngine;

/// <summary>
/// The character's face bubble: SetEmotion shows that face for showTime seconds.
/// </summary>
[System.Serializable]
public class EmotionScript : MonoBehaviour {
	public Texture2D[] emotionTextures;
	public float showTime = 1.0f;
	float localTime;

	public virtual void SetEmotion(int idx) {
		renderer.material.mainTexture = emotionTextures[idx];
		renderer.enabled = true;
		localTime = showTime;
	}

	public virtual void Update() {
		if (localTime > 0) {
			localTime -= Time.deltaTime;
			if (localTime <= 0) renderer.enabled = false;
		}
	}
}
