using UnityEngine;

/// <summary>
/// A booster flame: shown or hidden, bigger while accelerating, and gone once the rocket is.
/// </summary>
[System.Serializable]
public class FlameEffectScript : MonoBehaviour {
	public float accelScale = 1.5f;

	public virtual void SetEnable(bool flag) {
		renderer.enabled = flag;
	}

	public virtual void SetAccel(bool flag) {
		float scale = flag ? accelScale : 1.0f;
		transform.localScale = new Vector3(scale, scale, scale);
	}

	public virtual void SetDestroy() {
		SetEnable(false);
		Destroy(gameObject);
	}
}
