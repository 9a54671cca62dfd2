using UnityEngine;

public class MonsterSpawner : MonoBehaviour {

    public Transform[] spawnPoints;
    public MonsterPack[] monsterPacks;
    public float spawnInterval;
    public float spawnIntervalRamp;
    public float maxValue;
    // Time until the next spawn
    private float delay;
    private int nextSpawnPoint = 0;
    // Used to produce sin waves to modify spawning interval over time.
    private float rampUpTime;

    public float debugSin;

	// Use this for initialization
	void Start () {
        delay = spawnInterval;
        // 30π makes sin(rampUpTime/20) equal sin(1.5π) = −1, so the first interval is exactly
        // spawnInterval.
        rampUpTime = 30 * Mathf.PI;
    }
	
	// Update is called once per frame
	void Update () {
        delay -= Time.deltaTime;
        if (delay <= 0)
        {
            // Find out the current monsters on the map.
            Monster[] monsters =  FindObjectsOfType<Monster>();
            float mobValue = 0;
            for (int i = 0; i < monsters.Length; i++)
            {
                mobValue += monsters[i].value;
            }
            // No spawn once total monster value reaches maxValue, but the timer still restarts.
            if (mobValue < maxValue)
            {
                SpawnMonster();
            }
            // The interval swings between spawnInterval and spawnInterval − 2·spawnIntervalRamp,
            // with a period of 40π ≈ 126 s.
            delay += spawnInterval - spawnIntervalRamp * (Mathf.Sin(rampUpTime / 20) + 1);
        }
        rampUpTime += Time.deltaTime;
	}

    private void SpawnMonster()
    {
        // Choose the monster type to spawn
        float totalPriority = 0;
        for (int i = 0; i < monsterPacks.Length; i++)
        {
            totalPriority += monsterPacks[i].priority;
        }
        // Weighted pick. For example, priorities 1 and 3 choose the second pack three times in
        // four.
        float cutPoint = Random.Range(0.0f, totalPriority);
        totalPriority = 0;
        MonsterPack chosen = null;
        for (int i = 0; i < monsterPacks.Length; i++)
        {
            totalPriority += monsterPacks[i].priority;
            if (totalPriority >= cutPoint)
            {
                chosen = monsterPacks[i];
                break;
            }
        }
        if (chosen == null)
        {
            // Fallback in case float rounding leaves the cut point past the running total.
            chosen = monsterPacks[monsterPacks.Length - 1];
        }
        // Each monster pack has a designated spawn point.
        Transform spawnPoint = spawnPoints[nextSpawnPoint];
        // Spawn points are used in strict rotation.
        nextSpawnPoint = (nextSpawnPoint + 1) % spawnPoints.Length;

        for (int i = 0; i < chosen.monstersPosition.Length; i++)
        {
            // Each slot's world position is used as an offset, rotated by the spawn point.
            Instantiate(chosen.monstersPrefab[i],
                spawnPoint.position + spawnPoint.rotation * chosen.monstersPosition[i].position,
                spawnPoint.rotation * chosen.monstersPosition[i].rotation);
        }
    }

    // Only called in the Unity editor in the scene screen.
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            Gizmos.DrawSphere(spawnPoints[i].position, 0.5f);
            Gizmos.DrawRay(spawnPoints[i].position, spawnPoints[i].forward);
        }
    }
}
