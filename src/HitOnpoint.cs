/*
 * Turns a released touch on an active enemy into a scripted kill. Update raycasts the first touch
 * when GetTarget is armed, spends one stored attack, hides QuestManager's GameBtns and starts the
 * Attack animation. While Attack holds, the object turns toward the hit enemy and advances on it.
 * Within 20 units it slows time, swaps to OtherCam and starts waitForAtatck, which spawns
 * particles, kills the enemy through StatusC, then restores time, cameras and buttons. Update and
 * the coroutine share the raycast result in hit.
 */
using UnityEngine;
using System.Collections;

public class HitOnpoint : MonoBehaviour {
	Animator anim;
	public bool Attack;
	Vector3 Pos;
	RaycastHit hit;
	public bool GetTarget;
	GameObject MainCam;
	public GameObject OtherCam;
	bool camOn;
	public GameObject HitParticles;
	public int AttackLeft;

	public GameObject WatchVideoMsg;
	public UnityEngine.UI.Text AttackLeftText;
	public GameObject popup;

	public AudioClip atkSound;


	QuestManager QM;

	void Start(){
		anim=GetComponent<Animator> ();
		MainCam=GameObject.FindGameObjectWithTag ("MainCamera");

		QM=FindObjectOfType(typeof(QuestManager)) as QuestManager;

		AttackLeft=PlayerPrefs.GetInt ("Atk");

		AttackLeftText.text=AttackLeft.ToString ();
	}

	//Controlljng and triggering the animation of the Player when he going to attack
	void Update(){
		if(Input.touchCount>0){
			// GetTarget is cleared on a successful hit, so one arming allows one attack.
			if(Input.GetTouch(0).phase==TouchPhase.Ended && GetTarget){
				Pos=Camera.main.WorldToScreenPoint(Input.GetTouch(0).position);


				Ray ray=Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				// Enemy-tagged colliders need a PatrollingAiC with Target set, or this condition
				// throws.
				if(Physics.Raycast(ray,out hit) && hit.collider.tag=="Enemy" && hit.collider.gameObject.GetComponent<PatrollingAiC>().Target.activeSelf){
					QM.GameBtns.SetActive(false);
					AttackLeft--;
					AttackLeftText.text=AttackLeft.ToString();
					PlayerPrefs.SetInt("Atk",AttackLeft);
					Attack=true;
					GetTarget=false;
					anim.SetBool("Attack",true);
				}
			}
		}
		//if Attack is triggered then inside this condition we triggered the next preocess
		if(Attack){
			transform.LookAt(hit.collider.gameObject.transform.position);
			// Local forward step of 2 units per frame, not scaled by deltaTime.
			transform.Translate(new Vector3(0,0,2));
			if(Vector3.Distance(hit.collider.gameObject.transform.position,transform.position)<20){
				anim.SetBool("Attack",false);
				anim.SetBool("EndAttack",true);

				// WaitForSeconds runs on scaled time, so at 0.5 each of the coroutine's first
				// three waits takes one real second.
				Time.timeScale=0.5f;
				MainCam.SetActive(false);
				OtherCam.SetActive(true);
					
				Attack=false;

				StartCoroutine(waitForAtatck());
			}
		}
		//Other camera is rotate around the player
		if(OtherCam.activeSelf){
			OtherCam.transform.RotateAround(transform.position,new Vector3(0,1,0),1);
			OtherCam.transform.LookAt(transform);
		}

	}


	IEnumerator waitForAtatck(){
		yield return new WaitForSeconds (0.5f);

		Instantiate (HitParticles, hit.collider.gameObject.transform.position, HitParticles.transform.rotation);
		if (atkSound) {
			GetComponent<AudioSource> ().PlayOneShot (atkSound);
		}
		yield return new WaitForSeconds (0.5f);


		hit.collider.gameObject.GetComponent<StatusC> ().Death ();
		
	
		yield return new WaitForSeconds (0.5f);
		Time.timeScale=1;
		yield return new WaitForSeconds (2.5f);
		MainCam.SetActive(true);
		OtherCam.SetActive(false);
	
		anim.SetBool("EndAttack",false);

		QM.GameBtns.SetActive (true);
	}
}
