/*
 * Keeps the camera at its Start horizontal offset from the player, eases it toward the player's
 * height, and during play widens the orthographic view with speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraBehavior : MonoBehaviour {

    GameObject Player;

    float initialDelta;

    //Camera
    [Header("Camera values")]
    public float initialOrthoSize;

    // Start is called before the first frame update
    void Start() {
        Player = GameObject.FindGameObjectWithTag("Player");
        initialDelta = this.transform.position.x - Player.transform.position.x;
        initialOrthoSize = Camera.main.orthographicSize;
    }

    // Update is called once per frame
    void Update() {
        Follow();
        if (GameController.gameState == GameController.GameState.GAME) {
            ZoomControl();
        }
    }

    void Follow() {
        Vector3 newPos = this.transform.position;
        newPos.x = Player.transform.position.x + initialDelta;
        // Closes 1% of the remaining gap each frame, so vertical bumps are smoothed rather than
        // followed.
        newPos.y = Mathf.Lerp(newPos.y, Player.transform.position.y, 0.01f);

        this.transform.position = newPos;
    }

    void ZoomControl() {
        // Target size is the starting size plus half the speed: at speed 10 it aims for
        // initialOrthoSize + 5, eased by 1.5% a frame.
        Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, initialOrthoSize + (Player.GetComponent<Rigidbody2D>().velocity.magnitude / 2), 0.015f);
    }
}
