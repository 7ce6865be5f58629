using UnityEngine;

/// <summary>
/// Starts and stops every death particle system together.
/// </summary>
public class ParticleSystemManager : MonoBehaviour {
    //Particle Systems Game Objects
    [Header("Particles Systems")]
    public ParticleSystem[] DieParticleSystems;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void PlayDieParticleSystems() {
        for (int i = 0; i < DieParticleSystems.Length; i++) {
            DieParticleSystems[i].Play();
        }
    }

    public void StopDieParticleSystems() {
        for (int i = 0; i < DieParticleSystems.Length; i++) {
            DieParticleSystems[i].Stop();
        }
    }
}
