/*
 * Serializable data only: a texture array, its current index and two label timers.
 */
using UnityEngine;

[System.Serializable]
public class HowToPlayClass {
	public Texture2D[] howToPlayTextures;
	public int curTextureIdx;
	public float labelLifeTime;
	public float LabelShowTime;
}
