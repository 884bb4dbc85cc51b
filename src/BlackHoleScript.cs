using UnityEngine;

/// <summary>
/// The black hole lives lifeTime seconds (ReNew starts them again), then goes and lets the rocket
/// know.
/// </summary>
[System.Serializable]
public class BlackHoleScript : MonoBehaviour {
	public float lifeTime = 10.0f;
	float localTime;

	public virtual void ReNew() {
		localTime = 0;
	}

	public virtual void Update() {
		localTime += Time.deltaTime;
		if (localTime > lifeTime) {
			localTime = 0;
			enabled = false;
			Destroy(gameObject);
			new MessageBlackHoleSetLeave();
		}
	}
}
