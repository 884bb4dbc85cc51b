/*
 * Shakes the object around its starting position. SetShake snaps it back there and raises a flag,
 * and the next Update starts a coroutine that jitters it for shakeTime seconds and then restores
 * it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraShake : MonoBehaviour {
	public bool shakeNow=false;
	public float shakeTime;
	public float shakeDist;
	
	public Vector3 neutralPos;
	private Vector3 originalPos;
	
	public void Start() {
		originalPos = transform.position;
	}
	
	public void SetShake(){
		shakeNow=true;
		transform.position = originalPos;
	}
	
	public void Update(){
		if(shakeNow==true){
			shakeNow=false;
			StartCoroutine( Shake (shakeTime, shakeDist));
		}
	}
	
	public IEnumerator Shake (float shakeTime, float shakeDistance) {
		float startTime = Time.time;
		neutralPos = transform.position;
		while (Time.time < startTime+shakeTime) {
			// Multiplying by Time.timeScale stops the jitter when the time scale is zero.
			transform.position = neutralPos + (Random.insideUnitSphere * shakeDistance * Time.timeScale);
			yield return null;
		}
		transform.position = neutralPos;
	}
}
