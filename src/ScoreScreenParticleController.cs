/*
 * Fires random firework bursts from the child particle systems while active. StartFirework turns
 * it on, Update spaces the bursts by a random wait that grows with time since starting, and Reset
 * stops it and clears every emitter.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreScreenParticleController : MonoBehaviour {

    private List<ParticleSystem> emitters;
    private float ExplosionTimer = 0f;
    private float cooldownFactor;
    private bool isActive = false;

    void Start() {
        cooldownFactor = 1f;
        emitters = new List<ParticleSystem>();
        ParticleSystem[] components = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem part in components) {
            emitters.Add(part);
        }
    }

    void Update() {
        if (!isActive) return;
        cooldownFactor += Time.deltaTime;

        // The wait's upper bound is 0.3 times the elapsed time, capped at 3 seconds. For example,
        // 2 seconds after starting, a burst comes 0.05 to 0.6 seconds after the previous one.
        if (ExplosionTimer > Random.Range(0.05f, 0.3f * Mathf.Min(10f, cooldownFactor))) {
            int index = Random.Range(0, emitters.Count - 1);
            if (!emitters[index].isPlaying) {
                AudioController.Instance.PlaySound(SoundClip.Fireworks);
                emitters[index].Emit(300);
                // Only a burst resets the timer, so if the picked emitter is still playing, the
                // next frame tries again.
                ExplosionTimer = 0f;
            }
        }
        ExplosionTimer += Time.deltaTime;
    }

    public void StartFirework() {
        this.isActive = true;
        this.cooldownFactor = 0;
    }

    public void Reset() {
        this.isActive = false;
        this.cooldownFactor = 1f;
        foreach (ParticleSystem emitter in emitters) {
            emitter.Clear();
        }
    }
}
