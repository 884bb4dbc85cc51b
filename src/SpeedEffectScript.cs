using UnityEngine;

/// <summary>
/// The speed lines, shown at high speed.
/// </summary>
[System.Serializable]
public class SpeedEffectScript : MonoBehaviour {
	public virtual void SetEnable(bool flag) {
		renderer.enabled = flag;
	}
}
