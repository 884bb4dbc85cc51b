using UnityEngine;

/// <summary>
/// The 2X weapon mark, shown for as long as the doubled weapon fires.
/// </summary>
[System.Serializable]
public class MultiplyWeaponItemScript : ItemScript {
	public virtual void SetEnable(float time, Vector3 pos) {
		itemEnable = true;
		transform.position = pos;
		localTime = time;
	}
}
