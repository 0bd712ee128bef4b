using UnityEngine;

/// <summary>
/// The player's hunger and thirst. Both fall while the game runs, and the level fails when one
/// reaches 0.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController ins;
    public GameObject pointingArrow;

    public float Hunger = 100;
    public float Thirst = 100;
    // Points lost per second of play.
    public float hungerRate = 0.5f;
    public float thirstRate = 0.5f;
    bool isDead;

    void Awake()
    {
        ins = this;
        // Read back what GamePlay.SavePrefs kept at the end of the last quest.
        Hunger = PlayerPrefs.GetFloat("Hunger", 100);
        Thirst = PlayerPrefs.GetFloat("Thirst", 100);
    }

    void Update()
    {
        if (isDead || GamePlay.ins.IsGameStop || GamePlay.ins.quests[GamePlay._questNo].noHungerThirst)
            return;
        Hunger = Mathf.Max(0, Hunger - hungerRate * Time.deltaTime);
        Thirst = Mathf.Max(0, Thirst - thirstRate * Time.deltaTime);
        if (Hunger <= 0 || Thirst <= 0)
        {
            isDead = true;
            GamePlay.ins.LevelFail(0);
        }
    }

    public void EatDrink(float food, float water)
    {
        Hunger = Mathf.Min(100, Hunger + food);
        Thirst = Mathf.Min(100, Thirst + water);
    }
}
