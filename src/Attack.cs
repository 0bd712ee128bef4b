/*
 * Fires the player's attacks from CF2Input. "Fire1" spawns attackPrefab, and key G plays the horn
 * animation and spawns specialAttackPrefab. Both spawn at attackPoint and are set up through
 * BulletStatusC.Setting with this object as owner. One shared waitForAttack flag locks both
 * attacks until the coroutine for the attack used clears it after attackDelay, and the matching
 * touch button is disabled in the meantime.
 */
using UnityEngine;
using ControlFreak2;

public class Attack : MonoBehaviour 
{
	public GameObject attackPoint;
	public GameObject AttackBtn;
	public Transform attackPrefab;
	public AudioClip attackSnd;
    public AudioClip hitSound;
    public float attackDelay;
    /// <summary>
    /// Shared by both attacks, so firing either one blocks the other until its wait ends.
    /// </summary>
    bool waitForAttack=true;
    public AudioClip superAttackSound;
    public Transform specialAttackPrefab;
    public GameObject specialAttackButton;
    

    void Start () 
	{
		
	}
	
	void Update () 
	{

       // Because of the else-if, Fire1 wins when both inputs arrive in the same frame.
       if (CF2Input.GetButtonDown("Fire1") && waitForAttack)
            {
				AttackBtn.GetComponent<TouchButton>().pressBinding.enabled=false;
				waitForAttack=false;
				Transform attack1 = Instantiate (attackPrefab, attackPoint.transform.position,	attackPoint.transform.rotation);
                attack1.GetComponent<BulletStatusC>().Setting(4, 3, "Player", gameObject);

				// The sound plays only when the AudioSource is silent, so fast attacks don't stack
				// clips.
				if (attackSnd)
					if (!(GetComponent<AudioSource>().isPlaying))
							GetComponent<AudioSource>().PlayOneShot(attackSnd);
				StartCoroutine(wait(attackDelay));
           }
        else if (CF2Input.GetKeyDown(KeyCode.G) && waitForAttack)
        {
            GetComponent<Animator>().Play("Attack Horns");

            specialAttackButton.GetComponent<TouchButton>().pressBinding.enabled = false;
            waitForAttack = false;
            Transform special= Instantiate(specialAttackPrefab, attackPoint.transform.position, attackPoint.transform.rotation);
            special.GetComponent<BulletStatusC>().Setting(4, 3, "Player", gameObject);


            if (superAttackSound)
                if (!(GetComponent<AudioSource>().isPlaying))
                    GetComponent<AudioSource>().PlayOneShot(superAttackSound);

            StartCoroutine(wait2(attackDelay));

        }

    }
	/// <summary>
	/// Re-enables only the normal attack button; wait2 does the same for the special button.
	/// </summary>
	IEnumerator wait(float val)
	{
		yield return new WaitForSeconds(val);
		waitForAttack=true;
 		AttackBtn.GetComponent<TouchButton>().pressBinding.enabled=true;
	}
    IEnumerator wait2(float val)
    {
        yield return new WaitForSeconds(val);
        waitForAttack = true;
        specialAttackButton.GetComponent<TouchButton>().pressBinding.enabled = true;
    }
}
