using UnityEngine;

/// <summary>
/// Spawns obstacles at the right edge. The level rises by one every levelUpTime seconds, and the
/// spawn interval is spawnTime divided by the level.
/// </summary>
[System.Serializable]
public class CreateObstacle : MonoBehaviour {
	public Transform obstaclePrefab;
	public float spawnTime = 3.0f;
	public float levelUpTime = 10.0f;
	public float spawnX = 14.0f;
	public float minY = -5.0f;
	public float maxY = 7.0f;
	public int level = 1;
	float levelTime;
	float localTime;

	public virtual void Update() {
		levelTime += Time.deltaTime;
		level = 1 + (int)(levelTime / levelUpTime);
		localTime += Time.deltaTime;
		if (localTime > spawnTime / level) {
			localTime = 0;
			Instantiate(obstaclePrefab, new Vector3(spawnX, Random.Range(minY, maxY), 0), Quaternion.identity);
		}
	}

	public virtual void ResetLevel() {
		levelTime = 0;
		level = 1;
	}
}
