/*
 * Holds Transform references for a character: prefabs, effect objects and on-screen marks. Marking
 * the plain class serializable lets it be nested as one field of a component and edited there. It
 * has no behaviour of its own, and every field stays null until it is assigned in the inspector or
 * by code.
 */
using UnityEngine;

//---------------------------------------
// Chara > Property > External
//---------------------------------------
[System.Serializable]
public class CharaExternal {
	/// <summary>
	/// Unity stores assigned references by field name, so renaming any of these fields loses the
	/// reference already set in existing scenes and prefabs.
	/// </summary>
	public Transform explosionPrefab;
	public Transform damageSparkPrefab;
	public Transform speedEffectObject;
	public Transform gameOverObject;
	public Transform emotionObject;
	public Transform bombObject;
	public Transform shieldMarkObject;
	public Transform shieldObject;
	public Transform missileObject;
	public Transform tripleMissileMarkObject;
	public Transform machineGunMarkObject;
	public Transform laserMarkObject;
	public Transform heartObject;
	public Transform allCarrotMarkObject;
	public Transform bigCandyMarkObject;
	public Transform blackHoleMarkObject;
	public Transform luckyChanceMarkObject;
	public Transform multiply2MarkObject;
	public Transform multiply3MarkObject;
	public Transform vaccumMarkObject;
	public Transform multiplyWeaponMarkObject;
	public Transform goText;
	public Transform itemGetEffect_Normal;
	public Transform itemGetEffect_20Combo;
	public Transform treasureGetEffect;
	public Transform bigCandyGetEffect;
	public Transform blackHolePrefab;
	public Transform rpgDropPrefab;
	public Transform machineGunDropPrefab;
	public Transform laserDropPrefab;
	public Transform vaccumDropPrefab;
	public Transform superModObject;
	
	public Transform timeMachineObject;
	public Transform boosterChargeObject;
	public Transform hpDoubleObject;
	public Transform chargeDoubleObject;
	
	public Transform hpLightningMarkObject;
	public Transform boosterLightningMarkObject;
	public Transform hpDoubleMarkObject;
	public Transform boosterDoubleMarkObject;
}
