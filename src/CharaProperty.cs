/*
 * Serializable bag of character tuning values and state flags, with no logic of its own.
 */
using UnityEngine;

//---------------------------------------
// Chara > Property
//---------------------------------------
[System.Serializable]
public class CharaProperty {
	public float normalSpeed;
	public float maxSpeed;
	public float lifeCount;
	public float damageValue_Wall;
	public float damageValue_Obstacle;
	public float lifeRecoveryValue;
	
	public float up_power;		// チャーの上昇する速さ
	public float down_power;		// チャーの落下の初速
	public float maxUpSpeed;
	public float maxDownSpeed;

	public float invincibleTime;
	public float shieldInvincibleTime;

	/// <summary>
	/// Only these three flags start false explicitly; canControl and every float still default to
	/// false and zero unless set in the inspector.
	/// </summary>
	public bool damaged = false;
	public bool invincible = false;
	public bool canControl;
	public bool superMod = false;

	public float targetSpeed;
	public float addSpeedStep;
	
	public float superModTime;
}
