/*
 * Every three seconds or so, spawns three assigned prefabs in a row with no rotation: one six
 * units left of this object, one at its position and one six units right.
 */
using UnityEngine;

[System.Serializable]
public class ItemEffectTestScript : MonoBehaviour {
    public Transform itemGetEffect_NormalPrefab;
    public Transform itemGetEffect_20ComboPrefab;
    public Transform itemTextEffectPrefab;
    /// <summary>
    /// Seconds since the last spawn; it is reset to zero, not reduced, so any overshoot is dropped.
    /// </summary>
    public float localTime;

    public virtual void Update()
    {
        localTime += Time.deltaTime;
        if (localTime > 3.0f)
        {
            localTime = 0.0f;
            Instantiate(itemGetEffect_NormalPrefab, new Vector3(transform.position.x - 6, transform.position.y, transform.position.z), Quaternion.identity);
            Instantiate(itemGetEffect_20ComboPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);
            Instantiate(itemTextEffectPrefab, new Vector3(transform.position.x + 6, transform.position.y, transform.position.z), Quaternion.identity);
        }
    }
}
