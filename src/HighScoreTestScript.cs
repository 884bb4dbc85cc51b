/*
 * Sends a StartEffect message to the assigned object each time more than four seconds have passed,
 * then restarts the timer.
 */
using UnityEngine;

[System.Serializable]
public class HighScoreTestScript : MonoBehaviour {
    public Transform @object;
    public float localTime;

    public virtual void Update()
    {
        localTime += Time.deltaTime;
        if (localTime > 4.0f)
        {
            localTime = 0.0f;
            @object.SendMessage("StartEffect");
        }
    }
}
