/*
 * Spawns the assigned explosion prefab at this object's position, unrotated, whenever more than
 * 1.5 seconds have built up since the last one.
 */
using UnityEngine;

[System.Serializable]
public class RocketExplosionTestScript : MonoBehaviour {
    public Transform expPrefab;
    public float localTime;

    // Update is called once per frame
    public virtual void Update ()
	{
        localTime += Time.deltaTime;
        if (localTime > 1.5f)
        {
            localTime = 0.0f;
            Instantiate(expPrefab, transform.position, Quaternion.identity);
        }
	}
}
