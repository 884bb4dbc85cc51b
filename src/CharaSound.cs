/*
 * Serializable set of character audio clips, including two arrays of clips; it holds references
 * only and plays nothing itself.
 */
using UnityEngine;

//---------------------------------------
// Chara > Property > Sound
//---------------------------------------
[System.Serializable]
public class CharaSound {
	public AudioClip itemGetSound;
	public AudioClip damageSound_Weak;
	public AudioClip damageSound_Medium;
	public AudioClip damageSound_Strong;
	public AudioClip gameStartSound;
	public AudioClip wowSound;
	public AudioClip[] normalItemGetSoundArray;
	public AudioClip[] carrotGetSoundArray;
	public AudioClip itemGetAll;
	public AudioClip BigCandyTouch;
}
