using UnityEngine;
using System.Collections;

public class EnemySpawn : MonoBehaviour {

    // GameObjects
    public GameObject enemyPrefab;                  // The enemy to spawn
    public GameObject path;                         // The path for the enemy to follow

    // Position and rotation
    public float faceDirection;                     // The direction the enemy faces upon spawn

    // Timers
    public float spawnDelay;                        // The amount of time before the enemy will spawn

    private Transform tfm;                          // This Transform component


    // Add event listeners
    private void OnEnable()
    {
        GameEventManager.EntitySpawn += OnEnemySpawn;
    }

    // Remove event listeners
    private void OnDisable()
    {
        GameEventManager.EntitySpawn -= OnEnemySpawn;
    }

	// Cache the transform
	void Awake ()
    {
        tfm = transform;
    }

    void Start()
    {
        // This replaces the Inspector value, so each spawner waits a random 0.5 to 2 seconds.
        spawnDelay = Random.Range(0.5f, 2.0f);
    }

    // Perform the spawn procedure
    public void OnEnemySpawn()
    {
        // Every enabled spawner answers the shared event, and each call spawns one more enemy.
        StartCoroutine(SpawnEnemy());
    }

    // Spawn the enemy after the delay
    // Give it the path to follow
    IEnumerator SpawnEnemy()
    {
        yield return new WaitForSeconds(spawnDelay);
        
        GameObject spawnGO = Instantiate(enemyPrefab, tfm.position, Quaternion.Euler(0, faceDirection, 0)) as GameObject;
        NavMeshEnemy enemyScript = spawnGO.GetComponent<NavMeshEnemy>();
        // This is set before the enemy's Start runs, and Start looks up the path by a tag equal to
        // this name.
        enemyScript.pathName = path.name;
    }
}
