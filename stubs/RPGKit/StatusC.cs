// Stand-in for the RPG kit's StatusC: health and mana; damage lowers health, and Death removes the object and tells the quest in play.
using UnityEngine;

public class StatusC : MonoBehaviour
{
    public int health = 100;
    public int maxHealth = 100;
    public int mana = 100;
    public int maxMana = 100;
    public bool immortal;
    bool dead;

    /// <summary>Lowers health unless immortal; at 0 the character dies.</summary>
    public void OnDamage(int damage)
    {
        if (immortal || dead)
            return;
        health = System.Math.Max(0, health - damage);
        if (health == 0)
            Death();
    }

    /// <summary>The player's death fails the quest in play; any other death counts as a kill.</summary>
    public void Death()
    {
        if (dead)
            return;
        dead = true;
        QuestManager questManager = FindObjectOfType(typeof(QuestManager)) as QuestManager;
        if (tag == "Player")
        {
            if (questManager)
                questManager.QuestFail();
            else
                GamePlay.ins.LevelFail(0);
        }
        else
        {
            GamePlay._countEnemies++;
            if (questManager)
                questManager.enemyDead++;
        }
        Destroy(gameObject);
    }
}
