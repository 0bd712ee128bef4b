/*
 * Gathers references at Start: it finds the Player and Master by tag and reads the player's
 * gameplay, animation, attack and enemy-health components. AssignOjects then reads the friend-AI
 * and health-bar components from Ally.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    private GamePlay gamePlay;
    private PlayerMecanimAnimationC playerAnim;
    private AttackTriggerC Attack;
    private AIfriendC AiFriend;
    private HealthBar1 AllyHealthBar;
    private ShowEnemyHealthC enemyHealth;

    public Transform Master;
    public GameObject Player, Ally, RunBtn, WalkBtn, EnemyHealthBar;
    public GameObject EatBtn, DrinkBtn, PickBtn, DropBtn, EatBarPnl, MateHealth;
    public Image EatBar;
    public Button SpecialAtk, SpecialAtk2;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        Master = GameObject.FindGameObjectWithTag("Master").GetComponent<Transform>();
        gamePlay = Player.GetComponent<GamePlay>();
        enemyHealth = Player.GetComponent<ShowEnemyHealthC>();
        playerAnim = Player.GetComponent<PlayerMecanimAnimationC>();
        Attack = Player.GetComponent<AttackTriggerC>();

        // Ally is never looked up by code, so it must be assigned in the Inspector before Start.
        AssignOjects();
    }

    private void AssignOjects()
    {
        AiFriend = Ally.GetComponent<AIfriendC>();
        AllyHealthBar = Ally.GetComponent<HealthBar1>();
    }
}
