/*
 * Every Activetime seconds, starting that long after Start, this activates the next listed enemy.
 * Null or already-active entries still use up their turn.
 */
using UnityEngine;

public class ActiveEnemyAfterTime : MonoBehaviour
{
    public float Activetime;
    public GameObject[] Enemy;
    private int i;

    void Start()
    {
        InvokeRepeating("Spawn", Activetime, Activetime);
    }
    void Spawn()
    {
        if (i < Enemy.Length)
        {
            if (Enemy[i] && Enemy[i].activeSelf == false)
            {
                Enemy[i].SetActive(true);
            }
            i++;
        }
    }
}
