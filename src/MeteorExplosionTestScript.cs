/*
 * Spawns the assigned explosion prefab at this object's position about every one and a half
 * seconds, then restarts the timer.
 */
using UnityEngine;

[System.Serializable]
public class MeteorExplosionTestScript : MonoBehaviour {
    public Transform expPrefab;
    public float localTime;

    public virtual void Update()
    {
        localTime += Time.deltaTime;
        if (localTime > 1.5f)
        {
            localTime = 0.0f;
            Instantiate(expPrefab, transform.position, Quaternion.identity);
        }
    }
}
