using UnityEngine;

/// <summary>
/// Fires the rocket's weapon at the live obstacles ahead of it. Weapons are numbered as in SetGage:
/// 0 missile, 1 machine gun, 2 triple missile, 3 laser, 4 vaccum. Each shot hits the nearest
/// obstacles ahead (three for the triple missile).
/// </summary>
[System.Serializable]
public class MissileSpawnScript : MonoBehaviour {
	public Transform[] projectilePrefabs;
	public float[] fireInterval = { 1.0f, 0.2f, 1.0f, 0.1f, 0.5f };
	public int[] damage = { 100, 25, 100, 20, 50 };
	public int[] targets = { 1, 1, 3, 1, 1 };
	bool firing;
	int weapon;
	float fireTime;
	float localTime;
	RocketControlScript rocket;

	public virtual void Start() {
		rocket = (RocketControlScript)FindObjectOfType(typeof(RocketControlScript));
	}

	public virtual void SetFire(float time, int weaponIdx) {
		// A new weapon replaces the one in hand.
		if (firing && weaponIdx != weapon) StopFire();
		firing = true;
		weapon = weaponIdx;
		fireTime = time;
		localTime = fireInterval[weapon];
	}

	public virtual void StopFireWhenBooster() {
		if (firing) StopFire();
	}

	public virtual void Update() {
		if (!firing) return;
		if (!rocket) {
			firing = false;
			return;
		}
		fireTime -= Time.deltaTime;
		if (fireTime <= 0) {
			StopFire();
			return;
		}
		localTime += Time.deltaTime;
		if (localTime >= fireInterval[weapon]) {
			localTime = 0;
			Fire();
		}
	}

	public virtual void Fire() {
		Vector3 from = rocket.GetPos();
		Instantiate(projectilePrefabs[weapon], from, Quaternion.identity);
		ObstacleScript[] obstacles = (ObstacleScript[])FindObjectsOfType(typeof(ObstacleScript));
		System.Array.Sort(obstacles, (a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		int hits = 0;
		foreach (ObstacleScript obstacle in obstacles) {
			if (hits == targets[weapon]) break;
			if (!obstacle.bEnable || obstacle.transform.position.x < from.x) continue;
			obstacle.SetDamage(damage[weapon]);
			hits++;
		}
	}

	public virtual void StopFire() {
		firing = false;
		rocket.StopFire(weapon);
		new MessageProjectileSetLeave();
	}
}
