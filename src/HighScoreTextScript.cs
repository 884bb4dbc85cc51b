/*
 * Plays a high-score banner: StartEffect shows the renderer, starts "HighScoreAnim" and sets a 2.3
 * s timer. When the timer drops below 1.75 s, Update spawns a particle. It then spawns one more
 * every particleIntervalTime until particleIdx reaches particles.Length, and it hides the renderer
 * once the timer passes zero.
 */
using System;
using UnityEngine;

[Serializable]
public class HighScoreTextScript : MonoBehaviour {

    public float particleIntervalTime;
    public Transform[] particles;
    public Vector2 location_TopLeft;
    public Vector2 location_BottomLight;
    public AudioClip audioClip;
    float endTime = 2.33f;
    bool bEnable;
    bool particleEvent;
    int particleIdx;
    float localTime;


    public virtual void Start() {
        renderer.enabled = false;
    }

    public virtual void StartEffect() {
        renderer.enabled = true;
        bEnable = true;
        particleEvent = false;
        particleIdx = 0;
        localTime = 0;
        endTime = 2.3f;
        animation.Play("HighScoreAnim");
    }

    public virtual void Update() {
        endTime -= Time.deltaTime;
        if (bEnable && endTime < 1.75f) {
            bEnable = false;
            particleEvent = true;
            StartParticleEffect();
        }
        if (particleEvent && particleIdx < particles.Length) {
            localTime += Time.deltaTime;
            // Interval is measured from the previous spawn, because localTime resets here.
            if (particleIntervalTime < localTime) {
                localTime = 0;
                StartParticleEffect();
                particleIdx++;
            }
        }
        if (endTime < 0) renderer.enabled = false;
    }

    public virtual void StartParticleEffect() {
        // A random point between the two corner vectors, at this object's depth.
        float rX = UnityEngine.Random.Range(location_TopLeft.x, location_BottomLight.x);
        float rY = UnityEngine.Random.Range(location_TopLeft.y, location_BottomLight.y);
        float zValue = this.transform.position.z;
        Instantiate(particles[particleIdx], new Vector3(rX, rY, zValue), Quaternion.identity);
        // Volume is the configured sound volume times five.
        audio.PlayOneShot(audioClip, Config.sound.soundVolume * 5);
    }
}
