/*
 * Spawns enemies on a timer. InvokeRepeating calls Spawn first after spawnTime and then every
 * spawnTime seconds. Each call places a random enemy prefab at a random spawn point as a child of
 * this object. Spawning stops once SpawnLimit enemies exist, through the static stopEnemy flag
 * that Start clears.
 */
using UnityEngine;

public class spawnEnemy : MonoBehaviour 
{
    public GameObject[] enemy;
	public Transform[] spawnPoints;
	/// <summary>
	/// Static, so one spawner reaching its limit stops spawning on all of them.
	/// </summary>
	public static bool stopEnemy;
	public int SpawnLimit;
	public float spawnTime = 15f;
	int count;
    QuestManager questManager;

	void Start () 
	{
        questManager = FindObjectOfType(typeof(QuestManager)) as QuestManager;

        stopEnemy = false;
		InvokeRepeating("Spawn",spawnTime,spawnTime);
	}
	
	void Spawn()
	{
		// Indices are still drawn when spawning has stopped; the call then just returns.
		int spawnPoint=Random.Range(0,spawnPoints.Length);
        int enemyType = Random.Range(0, enemy.Length);

        if (!stopEnemy)
		{
           GameObject newEnemy= Instantiate(enemy[enemyType],spawnPoints[spawnPoint].position,spawnPoints[spawnPoint].rotation);
            newEnemy.transform.parent = transform;
            count++;

            // Only in quests 20 and 21 do spawned "insect" enemies get their child CapsuleCollider
            // enabled.
            if (questManager.currentQuest == 20 || questManager.currentQuest == 21)
            {
                if (newEnemy.tag == "insect")
                    newEnemy.GetComponentInChildren<CapsuleCollider>().enabled = true;
            }

            // Example: with SpawnLimit 5, the fifth spawn sets stopEnemy. A limit of 0 or less is
            // never equalled, because count is at least 1 here.
            if (count == SpawnLimit)
				stopEnemy=true;
		}
		else
		return; 
	}
}
