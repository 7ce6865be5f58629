/*
 * Collects a gem once: the first ActivateParticles call plays the sound, hides the sprite, plays
 * the child particle system and adds one to GameController.GEMS.
 */
using UnityEngine;

public class GemBehavior : MonoBehaviour {
    ParticleSystem thisParticleSystem;
    SpriteRenderer thisSpriteRenderer;
    bool collided;
    SoundsManager SNM;

    // Start is called before the first frame update
    void Start() {
        SNM = GameObject.FindGameObjectWithTag("SoundsManager").GetComponent<SoundsManager>();
        thisParticleSystem = GetComponentInChildren<ParticleSystem>();
        thisSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update() {

    }

    public void ActivateParticles() {
        if (!collided) {
            collided = true;
            SNM.PlayGemSound();
            thisSpriteRenderer.enabled = false;
            thisParticleSystem.Play();
            GameController.GEMS++;
            // Destroying after 2 seconds instead of at once lets the particles play out, while
            // collided blocks repeat pickups in the meantime.
            Invoke("DestroyGem", 2f);
        }
    }

    void DestroyGem() {
        Destroy(this.gameObject);
    }
}
