using UnityEngine;

/// <summary>
/// Wander AI: idles for idleDuration, turns to a random heading, walks for moveDuration, then idles
/// again.
/// </summary>
public class MyPatrollingAIScript : MonoBehaviour {
	private int state;
	public float speed = 4;
	public float idleDuration = 2.0f;
	public float moveDuration = 3.0f;
	public AnimationClip movingAnimation;
	public AnimationClip idleAnimation;
	public GameObject mainModel;
	
	private float wait = 0;
	public bool freeze = false;

	void Start ()
	{
		if(!mainModel)
		{ 
			mainModel = gameObject;
		}
	}
	
	void Update  (){
		
		//Conditions for frezzing the enemy
		if (freeze || GlobalConditionC.freezeAll) {
			if(idleAnimation) { mainModel.GetComponent<Animation>().CrossFade(idleAnimation.name, 0.2f); }
			wait = 0;
			state = 0;
			return;
		} else {
			//Moving the enemy
			if(state >= 1) {
				// A CharacterController takes priority; with neither it turns and animates but
				// stays in place.
				if(GetComponent<CharacterController>()) {
					CharacterController controller = gameObject.GetComponent<CharacterController>();
					var forward = transform.TransformDirection(Vector3.forward);			
					controller.Move(forward * speed * Time.deltaTime);
				} else if(GetComponent<Rigidbody>()) {
					var rigidbody = gameObject.GetComponent<Rigidbody>();
					var forward = transform.TransformDirection(Vector3.forward);			
					rigidbody.MovePosition(transform.position + forward * speed * Time.deltaTime);
					print("run");
				}
			}
		}

		if (wait >= idleDuration && state == 0) {
			RandomTurning();
		}
			
		// control the AI opponent in order to The Opponent stops itself and starts Idling
		if (wait >= moveDuration && state == 1) {
			if(idleAnimation) {
				mainModel.GetComponent<Animation>().CrossFade(idleAnimation.name, 0.2f);
			}
			wait = 0;
			state = 0;				
		}
		
		wait += Time.deltaTime;
	}
	
	void RandomTurning  (){	
		// Integer overload: heading is 45 to 134 degrees absolute, not relative to the current
		// heading.
		float randomTurnAngle = Random.Range(45,135);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, randomTurnAngle, transform.eulerAngles.z);

		//to play the moveing animation after opponents is turning
		if(movingAnimation) {
				mainModel.GetComponent<Animation>().CrossFade(movingAnimation.name, 0.2f);
		}
		wait = 0;
		state = 1;
	}
	
	//default method for Unity
	//how Unity can handle the collision
	void OnCollisionEnter  ( Collision other  ){			
		// Any collision turns the enemy unless it is a layer 0 object named with "Terrain", so
		// walls cause a turn but ground does not.
		if (!other.gameObject.name.Contains("Terrain") || other.gameObject.layer != 0){
			RandomTurning ();
		}
	}
}
