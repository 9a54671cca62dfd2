/*
 * Every spawnInterval seconds, places a random item prefab at a random point in a box of the given
 * size centred on this object, unless maxItem items are already out. Each item gets a reference
 * back to this spawner and calls PickedUp, which frees a slot and plays a sound.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class ItemSpawner : MonoBehaviour {

    public Vector3 size;
    public float spawnInterval;
    public GameObject[] itemsToSpawn;
    public int maxItem;
    // Time until next spawn.
    private float delay;
    private int currentItemCount = 0;
    private AudioSource audioSource;

    // Use this for initialization
    void Start () {
        delay = spawnInterval;
        audioSource = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        delay -= Time.deltaTime;
        if (delay <= 0)
        {
            if (currentItemCount < maxItem)
            {
                // Spawn Item
                int itemSpawnIndex = Random.Range(0, itemsToSpawn.Length);
                // Each axis is drawn from -size to size and halved, so a size of 10 on x gives
                // offsets from -5 to 5.
                GameObject itemObject = Instantiate(itemsToSpawn[itemSpawnIndex], new Vector3(Random.Range(-size.x, size.x), Random.Range(-size.y, size.y), Random.Range(-size.z, size.z)) / 2 + transform.position, Quaternion.identity);
                itemObject.GetComponent<Item>().spawner = this;
                currentItemCount++;
            }
            // Added rather than reset so a long frame does not shift later spawns; a full spawner
            // still waits a whole interval before trying again.
            delay += spawnInterval;
        }
    }

    public void PickedUp()
    {
        currentItemCount--;
        audioSource.Play();
    }

    // Only called in the Unity editor in the scene screen.
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0, 0, 1, 0.5f);
        Gizmos.DrawWireCube(transform.position, size);
    }
}
