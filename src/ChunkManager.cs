/*
 * Builds an endless road from chunk prefabs. While playing, whenever the player comes within 20
 * units of the newest chunk's center, a random chunk is spawned against its right edge and becomes
 * the newest. ResetRoad clears spawned chunks back to the first child and lays initialChunksAmount
 * new ones. Both spawning and the reset in Start run only once the FIRSTLAUNCH pref is 1.
 */
using UnityEngine;

public class ChunkManager : MonoBehaviour {

    //Initial Values
    [Header("Initial Values")]
    public int initialChunksAmount;

    //Player
    [Header("Player")]
    public GameObject Player;

    //Chunks Array
    [Header("Chunk Array")]
    public GameObject[] Chunks;
    private int chunksAmount;


    GameObject activeChunk;

    // Start is called before the first frame update
    void Start() {
        chunksAmount = Chunks.Length;
        activeChunk = Chunks[0];
        if (PlayerPrefs.GetInt("FIRSTLAUNCH") == 1) {
            ResetRoad();
        }
    }

    // Update is called once per frame
    void Update() {
        if (PlayerPrefs.GetInt("FIRSTLAUNCH") == 1) {
            if (GameController.gameState == GameController.GameState.GAME) {
                if (Player.transform.position.x > activeChunk.transform.position.x - 20f) {
                    SpawnChunk();
                }
            }
        }
    }

    void SpawnChunk() {
        //Instantiating new chunk for the manager
        int i = Random.Range(1, chunksAmount);
        // Centers sit half of each size apart: an active chunk at x 0 with size 40 and a new size
        // of 20 give 0 + 20 + 10 = 30.
        float newChunkX = activeChunk.transform.position.x + (activeChunk.GetComponent<ChunkCaracs>().size / 2) + (Chunks[i].GetComponent<ChunkCaracs>().size / 2);
        Vector2 pos = new Vector2(newChunkX, 0);
        // Parented to this transform so ResetRoad finds it among the children.
        GameObject newChunkGO = Instantiate(Chunks[i], pos, Quaternion.identity, transform);
        for (int j = 0; j < newChunkGO.transform.childCount; j++) {
            if (newChunkGO.transform.GetChild(j).tag == "Road") {
                newChunkGO.transform.GetChild(j).GetComponent<SpriteRenderer>().color = ThemesShopManager.ROADSCOLOR;
            }
        }
        activeChunk = newChunkGO;
    }

    public void ResetRoad() {
        for (int i = 1; i < transform.childCount; i++) {
            Destroy(transform.GetChild(i).gameObject);
        }
        activeChunk = transform.GetChild(0).gameObject;
        for (int i = 0; i < initialChunksAmount; i++) {
            SpawnChunk();
        }
    }
}
