using UnityEngine;

/// <summary>
/// Holds a road chunk's width, used to place the next chunk edge to edge.
/// </summary>
public class ChunkCaracs : MonoBehaviour {
    public float size;

    GameObject Player;
    // Start is called before the first frame update
    void Start() {
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update() {

    }

    void FixedUpdate() {
        // The first chunk is never removed, because the road reset keeps child 0 as its starting
        // piece.
        if (transform.name != "Chunk_0") {
            // Removes chunks more than 20 units behind the player to limit the number of live
            // objects.
            if (transform.position.x < Player.transform.position.x - 20f) {
                Destroy(this.gameObject);
            }
        }
    }
}
