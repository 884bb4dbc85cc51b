using UnityEngine;

/// <summary>
/// A carrot, bonus item or big candy: it drifts left with the game's speed, and SetEnable shows it
/// (ready to be picked up) or hides it.
/// </summary>
[System.Serializable]
public class BonusScript : MonoBehaviour {
	public virtual void Update() {
		Vector3 position = transform.position;
		position.x -= GameGlobal.speed * Time.deltaTime;
		transform.position = position;
	}

	public virtual void SetEnable(bool flag) {
		renderer.enabled = flag;
		collider.enabled = flag;
	}
}
