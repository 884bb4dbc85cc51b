/*
 * Every five seconds or so, clones Treasure at this transform and sends the clone SetEnable with
 * true a tenth of a second later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TreasureRespawnTestScript : MonoBehaviour {
    public Transform Treasure;
    public float localTime ;

    public virtual void Update()
    {
        this.localTime += Time.deltaTime;
        if (this.localTime > 5.0f)
        {
            this.localTime = 0.0f;
            // Each respawn runs in its own coroutine, so the timer keeps counting during the wait.
            StartCoroutine(Respawn());
        }
    }

    public virtual IEnumerator Respawn()
    {
        Transform treasure = (Transform)Instantiate(Treasure, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.1f);
        treasure.SendMessage("SetEnable", true);       
    }
}
