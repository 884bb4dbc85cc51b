using UnityEngine;

/// <summary>
/// An obstacle drifts left with the game's speed; it is live (bEnable) until its hit points are gone.
/// </summary>
[System.Serializable]
public class ObstacleScript : MonoBehaviour {
	public Transform explosionPrefab;
	public int hitPoint = 100;
	public bool bEnable = true;

	public virtual void Update() {
		Vector3 position = transform.position;
		position.x -= GameGlobal.speed * Time.deltaTime;
		transform.position = position;
		// Well past the left edge it is no longer needed.
		if (position.x < -20) Destroy(gameObject);
	}

	public virtual void SetDamage(int damage) {
		if (!bEnable) return;
		hitPoint -= damage;
		if (hitPoint <= 0) ExplosionObstacle();
	}

	public virtual void ExplosionObstacle() {
		bEnable = false;
		Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		renderer.enabled = false;
		collider.enabled = false;
	}
}
