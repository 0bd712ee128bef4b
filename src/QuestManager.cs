/*
 * Runs one quest per scene load. Awake turns off enabled PropsDestroyer scripts, converts the
 * stored "CurrentLevel" to a zero-based index and starts loadQuest, which places and textures the
 * player, seeds or restores HP and MP, orbits OtherCam and types out the objective. StartGame
 * activates the quest object and the gameplay buttons. Update compares enemyDead, objectDestroyed
 * and currentScore with the current index's targets; the first frame all are met, it latches temp
 * and starts wait, whose victory sequence ends in QuestCompleted. QuestFail leads to the failure
 * panel instead. Both paths end with time scale 0, which NextQuest, RetryQuest and GotoHome set
 * back to 1 before loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class QuestManager : MonoBehaviour {
	public GameObject[] Quest;
	public string[] QuestObjective;

	public Transform[] activePlayerAt;

	bool skybox=true;

	public int currentQuest;
	public int enemyDead;
	public int[] EnemyKillInLevel;

	public int objectDestroyed;
	public int[] ObjectsDestroyInLevel;

	public int[] ScoreInLevel;


	public SkinnedMeshRenderer rend;

	public Texture[]PlayerBodyTex;
	public Texture[]PlayerHairTex;

	public GameObject Player;	
	public GameObject MateCutScene;

	public GameObject mapPnl;

	public GameObject InstructionPanel;
	public GameObject QuestPanel;
	public GameObject SuccessPanel;
	public GameObject QuestEndPanel;
	public GameObject pausePanel;
	public GameObject FailurePanel;
	public GameObject MainCam;
	public GameObject OtherCam;
	public GameObject GameBtns;
	public GameObject ScorePanel;

	public GameObject winParticles;

	StatusC status;

	public UnityEngine.UI.Text QuestDiscription;
	public UnityEngine.UI.Text InstructionalDiscription;
	public UnityEngine.UI.Text ScoreToAchieve;
	public UnityEngine.UI.Text scoreOnSuccess;
	public UnityEngine.UI.Text scoreOnFail;
	public UnityEngine.UI.Text GameEndScore;
	public UnityEngine.UI.Text CurrentScore;
	public UnityEngine.UI.Button pauseBtn;
	public UnityEngine.UI.Button resumeBtn;
	public UnityEngine.UI.Button nextLevelBtn;
	public UnityEngine.UI.Button FireBallAttackBtn;
	public UnityEngine.UI.Button EnergyBallAttackBtn;
	public UnityEngine.UI.Button IceAttackBtn;

	public bool temp;
	public bool isCompleted;
	public bool Failed;


	public int currentScore;
	public bool OkPressed;

	float sec;

	int i;
	int sky;

	public int textureValue;
	GameObject obj;

	void Awake(){

		OtherCam.SetActive (false);
	
		MainCam = GameObject.FindGameObjectWithTag ("MainCamera");
		
		PropsDestroyer[] props=FindObjectsOfType(typeof(PropsDestroyer)) as PropsDestroyer[];

		foreach (PropsDestroyer prop in props) {
			// Start of a disabled script does not run until it is enabled, and Start follows every
			// Awake, so props already in the scene skip their popup and timed destroy.
			if(prop.enabled){
				prop.enabled=false;
				print(prop.name);
		}

		}
		QuestEndPanel.SetActive (false);
		currentQuest=PlayerPrefs.GetInt ("CurrentLevel");

		// "CurrentLevel" is one-based: a stored 3 becomes index 2.
		currentQuest--;
		currentScore=0;
		enemyDead=0;
		objectDestroyed=0;
		currentScore=0;
		
		pauseBtn.interactable = false;
		

		textureValue=PlayerPrefs.GetInt ("setTexture");

		ScorePanel.SetActive (false);
		StartCoroutine (loadQuest (currentQuest));
	}
	void Update(){

		if (ScorePanel.activeSelf) {
			ScoreToAchieve.text =currentScore+" / "+ScoreInLevel[currentQuest].ToString ();
		}

		if (OtherCam.activeSelf) {
			// While OtherCam is on, it orbits the LookAt object at 15 degrees per scaled second;
			// if there is none, control returns to the main camera.
			if(obj){
				OtherCam.transform.LookAt(obj.transform.position);
				OtherCam.transform.RotateAround(obj.transform.position,new Vector3(0,1,0),15*Time.deltaTime);
			}
			else {
				MainCam.SetActive (true);
				OtherCam.SetActive (false);
			}
		} 


		CurrentScore.text = currentScore.ToString ();

		if (currentQuest < Quest.Length) {
			// temp latches success so wait starts once, and Failed blocks success during the
			// failure delay.
			if (((enemyDead >= EnemyKillInLevel [currentQuest] && objectDestroyed>=ObjectsDestroyInLevel[currentQuest]) && currentScore>=ScoreInLevel[currentQuest]) && !temp && !Failed) {
				temp = true;
				// Indexes 10 and 19 wait 3.5 seconds before the victory sequence; all others wait
				// 0.5.
				if(currentQuest==10 || currentQuest==19)
					StartCoroutine (wait (3.5f));
				else
					StartCoroutine (wait (0.5f));
			}
		}
	}
	
	public void QuestCompleted(){
	
		// Final quest: 1000 bonus points, index reset to 0, and the total shown is stored Score
		// plus currentScore.
		if (currentQuest == Quest.Length-1) {
			QuestEndPanel.SetActive (true);
			currentScore += 1000;
			currentQuest = 0;
			GameEndScore.text=(PlayerPrefs.GetInt("Score")+currentScore).ToString ();
			Screen.lockCursor = false;
		} else {
			SuccessPanel.SetActive (true);
			pauseBtn.interactable = false;
			// Random.Range with ints excludes the top, so the bonus is 100 to 299.
			currentScore+=Random.Range(100,300);
			scoreOnSuccess.text=(PlayerPrefs.GetInt("Score")+currentScore).ToString ();
			Screen.lockCursor = false;
			nextLevelBtn.interactable=false;
			// The raised HP and MP become the maximums read back by loadQuest for the next quest.
			PlayerPrefs.SetInt("HP",PlayerPrefs.GetInt("HP")+10);
			PlayerPrefs.SetInt("MP",PlayerPrefs.GetInt("MP")+5);
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + currentScore);
		}
		// After two seconds this enables the next-level button and freezes time; nextLevelBtn
		// stays off until then.
		StartCoroutine(waitForAnimation(2));

		
		
	}
	public void NextQuest(){
		currentQuest++;
		OkPressed=false;
		temp = false;
		// Time scale persists across scene loads, and the success path left it at 0.
		Time.timeScale = 1;
		
		SceneManager.LoadScene("LevelSelection");
	}
	
	public void RetryQuest(){
		Time.timeScale = 1;
		SceneManager.LoadScene("GamePlayQuest");
	}
	
	IEnumerator loadQuest(int i){

		QuestPanel.SetActive(false);
		
		currentScore = 0;
		Time.timeScale = 1;

		if (currentQuest >= Quest.Length) {
			currentQuest=0;
		}
		//if there is already any level active then destory it .
		if (currentQuest>0 && Quest[currentQuest-1]) {
			Destroy(Quest [currentQuest - 1]);
		}
		Player.SetActive (true);
		// Material 0 takes hair and material 1 body, so rend needs two materials, and both texture
		// arrays need an entry at textureValue.
		rend.materials [0].mainTexture = PlayerHairTex [textureValue];
		rend.materials [1].mainTexture = PlayerBodyTex [textureValue];

		Player.transform.position = activePlayerAt [currentQuest].transform.position;
		Player.transform.rotation = activePlayerAt [currentQuest].transform.rotation;


		obj=GameObject.FindGameObjectWithTag ("LookAt");
		// The intro camera starts 5 up and 7.5 along world Z from the player, then Update orbits
		// it.
		OtherCam.transform.position=Player.transform.position+new Vector3 (0, 5, 7.5f);
		
		MainCam.SetActive (false);
		OtherCam.SetActive (true);
		GameBtns.SetActive (false);

		//health and manainitialise
		status = Player.GetComponent<StatusC> ();

		// Until HP and MP are saved, they are seeded from the prefab maximums; after that the
		// maximums come from storage, which grow after each quest.
		if (!PlayerPrefs.HasKey ("HP")) {
			PlayerPrefs.SetInt("HP",status.maxHealth);
			PlayerPrefs.SetInt("MP",status.maxMana);
			PlayerPrefs.SetInt("Started",1);
			
		} else {
			status.maxHealth=PlayerPrefs.GetInt("HP");
			status.maxMana=PlayerPrefs.GetInt("MP");
		}
		status.mana = status.maxMana;
		status.health = status.maxHealth;


		if (currentQuest == 4 && MateCutScene) {
			
			OtherCam.SetActive (false);
			MateCutScene.SetActive (true);
			yield return new WaitForSeconds(6);
			Destroy (MateCutScene);
			OtherCam.SetActive (true);
			InstructionPanel.SetActive(true);
		} else {
			InstructionPanel.SetActive(true);
		}
		
		if (InstructionPanel.activeSelf) {

			// GetComponentInChildren checks the object itself first, so this is the panel's first
			// child, hidden while the objective types out and shown afterward.
			InstructionPanel.GetComponentInChildren<Transform>().GetChild(0).gameObject.SetActive(false);

			InstructionalDiscription.text = string.Empty;
			// One character every 0.05 scaled seconds: a 40-character objective takes about two
			// seconds.
			foreach (char c in QuestObjective[currentQuest].ToCharArray()) {		
				
				InstructionalDiscription.text += c;
				InstructionalDiscription.gameObject.GetComponent<AudioSource>().Play();
				yield return new WaitForSeconds (0.05f);
			}
			InstructionPanel.GetComponentInChildren<Transform>().GetChild(0).gameObject.SetActive(true);
		}
		// Clearing the latches here lets Update detect completion for this quest.
		isCompleted = false;
		temp = false;

		if (mapPnl) {
			mapPnl.SetActive (true);
		}
	
	}
	public void saveData(){
		PlayerPrefs.SetInt ("currentQuest", currentQuest);
		PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + currentScore);
		
	}

	public void GotoHome(){
		Time.timeScale = 1;
		FailurePanel.SetActive (false);
		SuccessPanel.SetActive (false);
		if (QuestEndPanel.activeSelf) {
		}
		SceneManager.LoadScene ("MainMenu");

	}

	public void Pause(){
	

		pausePanel.SetActive (true);
		pauseBtn.interactable = false;
		resumeBtn.interactable = false;
		GameBtns.SetActive (false);
		StartCoroutine(waitForAnimation(1.5f));

	}
	public void Resume(){
		Time.timeScale=1;
		// Time resumes first so the closing animation plays; pauseToResume hides the panel 1.5
		// seconds later.
		pausePanel.GetComponent<Animator> ().Play ("popupAnim1");
		StartCoroutine (pauseToResume ());
	}

	IEnumerator waitForAnimation(float x){
		yield return new WaitForSeconds (x);

		// WaitForSeconds uses scaled time, so this must start while time runs; it ends by freezing
		// the game.
		if(pausePanel.activeSelf)
			resumeBtn.interactable=true;

		if(SuccessPanel.activeSelf)
			nextLevelBtn.interactable=true;

		Time.timeScale=0;
	}

	IEnumerator wait(float x){


		GameBtns.SetActive (false);
		status.immortal = true;
		if (winParticles) {
			winParticles.SetActive (true);
		}
		// With isCompleted set, a repeated call only replays the setup above, not the camera
		// sequence or QuestCompleted.
		if (!isCompleted) {
			yield return new WaitForSeconds (x);
			
			// Hides the finished quest object and orbits the LookAt object for 3.5 seconds before
			// scoring.
			Quest [currentQuest].SetActive (false);
			MainCam.SetActive (false);
			isCompleted = true;
			ScorePanel.SetActive (false);

			obj=GameObject.FindGameObjectWithTag ("LookAt");
			OtherCam.transform.position=Player.transform.position+new Vector3 (0, 5, 7.5f);
			OtherCam.SetActive (true);
			yield return new WaitForSeconds (3.5f);
			QuestCompleted ();
		}
	}

	IEnumerator pauseToResume(){
		yield return new WaitForSeconds (1.5f);
		GameBtns.SetActive (true);
		pauseBtn.interactable = true;
		pausePanel.SetActive (false);
	}

	public void QuestFail(){

		// Failed keeps Update from reporting success while the failure panel is pending.
		Failed = true;
		if (mapPnl) {
			mapPnl.SetActive (false);
		}
		GameBtns.SetActive (false);
		QuestPanel.SetActive (false);
		StartCoroutine (stay (2.5f));
	}

	IEnumerator stay(float x){
		yield return new WaitForSeconds (x);
		FailurePanel.SetActive (true);
		
		scoreOnFail.text=(PlayerPrefs.GetInt("Score")+currentScore).ToString ();
		scoreOnSuccess.text=(PlayerPrefs.GetInt("Score")+currentScore).ToString ();



		yield return new WaitForSeconds (1.5f);
		Time.timeScale = 0;
		Failed = false;
		
	}

	public void StartGame(){
		InstructionPanel.SetActive (false);
		Quest [currentQuest].SetActive (true);
		OtherCam.SetActive (false);
		MainCam.SetActive (true);
		QuestPanel.SetActive (true);
		
		GameBtns.SetActive (true);
	
		QuestDiscription.text = QuestObjective [currentQuest];
		OkPressed = true;
		pauseBtn.interactable = true;

		// Fireball is offered from index 3 on and energy ball from index 10 on; IceAttackBtn is
		// not changed here.
		if (currentQuest > 2) {
			FireBallAttackBtn.gameObject.SetActive (true);
		}
		else{
			FireBallAttackBtn.gameObject.SetActive (false);
		}
		if (currentQuest > 9) {
			EnergyBallAttackBtn.gameObject.SetActive (true);
		}
		else{
			EnergyBallAttackBtn.gameObject.SetActive (false);
		}

		
		// Quests with a zero score target never show the score panel.
		if (ScoreInLevel [currentQuest] > 0) {
			ScorePanel.SetActive (true);
		}
	}

	public void QuestPnlController(){
		if (QuestPanel) {
			// Flips the Animator's "Open" bool; this local temp hides the field of the same name.
			bool temp=QuestPanel.GetComponent<Animator>().GetBool("Open");
			QuestPanel.GetComponent<Animator>().SetBool("Open",!temp);
		}
	}
}
