/*
 * Spawns the assigned prefab at this object's position, unrotated, once more than a second has
 * built up, then restarts the timer.
 */
using UnityEngine;

[System.Serializable]
public class BoosterReadyTestScript : MonoBehaviour {
    public Transform damageSparkPrefab;
    public float localTime;

    public virtual void Update()
    {
        localTime += Time.deltaTime;
        if (localTime > 1.0f)
        {
            localTime = 0.0f;
            Instantiate(damageSparkPrefab, transform.position, Quaternion.identity);
        }
    }
}
