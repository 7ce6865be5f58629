/*
 * Tracks one wheel's contact with the road in the shared PlayerController.groundedWheels, and
 * kills the player when the wheel hits an enemy during play.
 */
using UnityEngine;

public class GroundDetection : MonoBehaviour {

    /// <summary>
    /// Keeps each wheel's share of the count at 0 or 1, however many road pieces it touches.
    /// </summary>
    bool alreadyGrounded;
    bool isDead;

    // Start is called before the first frame update
    void Start() {
        alreadyGrounded = false;
    }

    // Update is called once per frame
    void Update() {

    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.transform.tag == "Road" && !alreadyGrounded) {
            PlayerController.groundedWheels++;
            alreadyGrounded = true;
        } else if (collision.transform.tag == "Enemy" && !PlayerController.isDead && GameController.gameState == GameController.GameState.GAME) {
            Debug.Log("Dead");
            GetComponentInParent<PlayerController>().Die();
        }
    }

    void OnCollisionStay2D(Collision2D collision) {
        // Restores the count when the wheel leaves one road piece while still on another: Exit
        // cleared the flag, and Stay on the remaining piece sets it back.
        if (collision.transform.tag == "Road" && !alreadyGrounded) {
            PlayerController.groundedWheels++;
            alreadyGrounded = true;
        }
    }

    void OnCollisionExit2D(Collision2D collision) {
        if (collision.transform.tag == "Road" && alreadyGrounded) {
            PlayerController.groundedWheels--;
            alreadyGrounded = false;
        }
    }
}
