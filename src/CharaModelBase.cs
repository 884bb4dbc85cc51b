/*
 * Serializable set of character model transforms and one material; @object escapes the object
 * keyword.
 */
using UnityEngine;

//---------------------------------------
// Chara > Property
//---------------------------------------
[System.Serializable]
public class CharaModelBase {
	public Transform @object;
	public Transform laser;
	public Transform rpg;
	public Transform machineGun;
	public Transform vaccum;
	public Material rabbitMaterial;
}
