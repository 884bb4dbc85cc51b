using UnityEngine;

/// <summary>
/// An item's mark, shown while itemEnable. SetPosition puts it there for showTime seconds. The
/// shield object's ItemScript is the shield itself: while itemEnable it takes the next obstacle.
/// </summary>
[System.Serializable]
public class ItemScript : MonoBehaviour {
	public bool itemEnable;
	public float showTime = 1.0f;
	protected float localTime;

	public virtual void SetPosition(Vector3 pos) {
		transform.position = pos;
		localTime = showTime;
	}

	public virtual void Update() {
		if (localTime > 0) {
			localTime -= Time.deltaTime;
			if (localTime <= 0) SetLeave();
		}
		renderer.enabled = itemEnable;
	}

	public virtual void SetLeave() {
		itemEnable = false;
	}

	/// <summary>
	/// Takes the mark away at once, without what its end would do.
	/// </summary>
	public virtual void SetDisable() {
		itemEnable = false;
		localTime = 0;
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (itemEnable && other.tag == "Obstacle" && ((ObstacleScript)other.GetComponent(typeof(ObstacleScript))).bEnable) {
			other.SendMessage("SetDamage", 100);
			itemEnable = false;
			new MessageShieldSetLeave();
		}
	}
}
