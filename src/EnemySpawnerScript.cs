/*
 * Spawns five enemies near the player, one per delay, each picked at random from the first
 * EnemyData entry. Start finds the player by tag when none is set and runs spawnEnemy, which
 * places each enemy with DetectGround.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawnerScript : MonoBehaviour
{
    [System.Serializable]
    public class EnemyData
    {
        public GameObject[] Enemies;
        public float Radius;
        public float delay = 2;
    }
    public EnemyData[] enemyToSpawn = new EnemyData[1];
    public GameObject Player;
    QuestManager QM;
    // Use this for initialization
    void Start()
    {
        if(!Player)
        {
            Player = GameObject.FindGameObjectWithTag("Player");
        }
        QM = FindObjectOfType(typeof(QuestManager)) as QuestManager;
        StartCoroutine(spawnEnemy());
    }

    // Update is called once per frame
    void Update()
    {


    }
    public IEnumerator spawnEnemy()
    {
        int i = 0;
        while (i < 5)
        {
            // x and z fall between 50 and Radius, and the point is computed before the wait, so it
            // is relative to where the player stood then.
            var x = Random.Range(50, enemyToSpawn[0].Radius);
            var z = Random.Range(50, enemyToSpawn[0].Radius);
            Vector3 spawnPoint = DetectGround(Player.transform.position + new Vector3(x, 20, z));
            int r = Random.Range(0, enemyToSpawn[0].Enemies.Length);
            yield return new WaitForSeconds(enemyToSpawn[0].delay);
            Instantiate(enemyToSpawn[0].Enemies[r], spawnPoint, enemyToSpawn[0].Enemies[r].transform.rotation);
            i++;
        }
    }
    Vector3 DetectGround(Vector3 position)
    {
        RaycastHit hit;

        // With no ground within 1000 units below, the unlowered point is returned.
        if (Physics.Raycast(position, -Vector3.up, out hit, 1000))
        {
            return hit.point;
        }

        return position;
    }
}
