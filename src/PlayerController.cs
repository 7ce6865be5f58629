using UnityEngine;

/// <summary>
/// The bike: holding the button throttles it on the road and flips it in the air, and leads the
/// tutorial through its phases.
/// </summary>
public class PlayerController : MonoBehaviour {
    public static int groundedWheels;
    public static bool isDead;

    [Header("Managers")]
    public GameController GC;
    public ParticleSystemManager PSM;

    [Header("Player Values")]
    public float speed = 10f;
    public float flipSpeed = 360f;
    public float dieDelay = 1f;

    Rigidbody2D rb;
    bool wasGrounded;

    void Awake() {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update() {
        GameController.GameState state = GameController.gameState;
        if (isDead || (state != GameController.GameState.GAME && state != GameController.GameState.TUTORIAL)) {
            // Nothing drives the bike outside play.
            rb.velocity = Vector2.zero;
            return;
        }
        bool grounded = groundedWheels > 0;
        if (state == GameController.GameState.TUTORIAL) {
            // Time freezes at each new phase until TutorialManager's tap resumes it.
            if (TutorialManager.tutorialPhase == TutorialManager.tutoPhase.THROTTLE && wasGrounded && !grounded) {
                TutorialManager.tutorialPhase = TutorialManager.tutoPhase.FLIP;
                Time.timeScale = 0;
            } else if (TutorialManager.tutorialPhase == TutorialManager.tutoPhase.FLIP && grounded) {
                TutorialManager.tutorialPhase = TutorialManager.tutoPhase.END;
                Time.timeScale = 0;
            }
        }
        wasGrounded = grounded;

        if (Input.GetMouseButton(0)) {
            if (grounded) {
                rb.velocity = new Vector2(speed, rb.velocity.y);
            } else {
                Vector3 angles = transform.localEulerAngles;
                angles.z += flipSpeed * Time.deltaTime;
                transform.localEulerAngles = angles;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Gem") {
            other.GetComponent<GemBehavior>().ActivateParticles();
        }
    }

    public void Die() {
        isDead = true;
        GameController.gameState = GameController.GameState.DEAD;
        PSM.PlayDieParticleSystems();
        Invoke("BackToMenu", dieDelay);
    }

    void BackToMenu() {
        PSM.StopDieParticleSystems();
        isDead = false;
        GC.SetMenuFromPause();
    }
}
