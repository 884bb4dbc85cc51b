/*
 * While enabled, sends SetDamage with 100 to every Obstacle-tagged object entering its trigger.
 */
using UnityEngine;

[System.Serializable]
public class BoosterColliderScript : MonoBehaviour {
	public void OnTriggerEnter(Collider other) {
		if(enabled){
			if(other.gameObject.tag=="Obstacle"){
				other.transform.SendMessage("SetDamage", 100);
			}
		}
	}
}
