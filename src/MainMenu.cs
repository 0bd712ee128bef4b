/*
 * Switches main-menu panels from UI handlers and the Escape key, and records choices in
 * PlayerPrefs under "Player", "demo", "setTexture", "PlayerName" and "Started". Awake registers
 * the first instance, forces landscape, resets time scale and finds the scene's gameStartPoint.
 * The play, bonus and first-naming handlers hand off to its gotoInApp, while playDemo loads the
 * Loading scene itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ControlFreak2;

public class MainMenu : MonoBehaviour {
	public static MainMenu instance;


	public GameObject MainPanel;
	public GameObject Rate;
	public GameObject chooseGame;

	public GameObject Exit;
	public GameObject ChoosePlayerPnl;
	public GameObject getBonusPnl;

	public GameObject NamePnl;
	public UnityEngine.UI.Text PlayerName;
	public UnityEngine.UI.Text PlayerNameInApp;


	public UnityEngine.UI.Button volumeBtn;
	public UnityEngine.UI.Button Player2Btn;
	public UnityEngine.UI.Button Player3Btn;

	public Sprite[] playerImage;
	public static bool purchase;

	public Text msg;


	public Button SelectGameBtn;

	public Sprite[] volImg;

	public AudioSource sound;


	gameStartPoint start;

	void Awake(){
		if (instance == null) {
			instance = this;
		} else {
			// A later MainMenu returns here and skips all setup below, leaving the first one as
			// instance.
			return;
		}
		// Cleared on every menu load, so "demo" is 1 only after playDemo.
		PlayerPrefs.SetInt("demo",0);


		Screen.orientation=ScreenOrientation.LandscapeLeft;
		
		sound = GetComponent<AudioSource> ();

		// Time scale is global and survives scene loads, so a pause left by gameplay is undone
		// here.
		Time.timeScale=1;

		start=FindObjectOfType(typeof(gameStartPoint)) as gameStartPoint;
	}

	IEnumerator Wait(){
		yield return new WaitForSeconds (5);
		if (!purchase) {
			purchase=true;
		}
	}

	public void Purchasedclose(){
	}
	
	// Update is called once per frame
	void Update () {
		// for exit window
		if(CF2Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape shows the Rate panel first; Ratelater then leads to Exit, where Exityes quits
			// and ExitNo returns to the main panel.
			ExitWindow();
		}
		
	}

	public void play(){
		Rate.SetActive(false);
		Exit.SetActive(false);
		MainPanel.SetActive(false);
		ChoosePlayerPnl.SetActive(true);
	}

	IEnumerator playTheGame(){
		yield return new WaitForSeconds (2f);
		Application.LoadLevel ("Loading");
	}
	
	public void rateUrl(){
	}
	
	public void moregames(){
	}
	
	public void ExitWindow(){
		
		Exit.SetActive(false);
		
		Rate.SetActive(true);
		MainPanel.SetActive(false);
		
	}
	
	public void Exityes(){
		Application.Quit();
	}
	public void ExitNo(){
		
		MainPanel.SetActive(true);
		Exit.SetActive(false);	
		
	}
	
	public void RateNow(){
		
		MainPanel.SetActive(true);
		Rate.SetActive(false);
		Exit.SetActive(false);
		
	}
	
	public void Ratelater(){
		
		Rate.SetActive(false);
		Exit.SetActive(true);
		MainPanel.SetActive(false);
		
	}

	public void triggerAudio(){
	
		// Toggles mute: volImg[0] is shown while muted and volImg[1] while sound is on, so volImg
		// needs two sprites.
		if (AudioListener.volume > 0) {
			AudioListener.volume=0;
			volumeBtn.GetComponent<Image> ().sprite = volImg [0];
		} else {
			AudioListener.volume=1;
			volumeBtn.GetComponent<Image> ().sprite = volImg [1];
		}
	}


	public void YesToBonus(){
		start.gotoInApp ();
		
		getBonusPnl.SetActive (false);
	}
	public void NoToBonus(){
		
		start.gotoInApp ();
		
		getBonusPnl.SetActive (false);
	}
	public void ExitPnl(){
		getBonusPnl.SetActive (false);
		MainPanel.SetActive (true);
	}

	public void ChoosePlayer1(){
		// Values 0 to 2 stored under "Player" match the playerImage index used for the button
		// sprite.
		PlayerPrefs.SetInt ("Player", 0);
		SelectGameBtn.GetComponent<Image> ().sprite = playerImage [0];
		ChoosePlayerPnl.SetActive (false);
		chooseGame.SetActive (true);
	}
	public void ChoosePlayer2(){
		PlayerPrefs.SetInt ("Player", 1);
		SelectGameBtn.GetComponent<Image> ().sprite = playerImage [1];
		ChoosePlayerPnl.SetActive (false);
		chooseGame.SetActive (true);
	}
	public void ChoosePlayer3(){
		PlayerPrefs.SetInt ("Player", 2);
		SelectGameBtn.GetComponent<Image> ().sprite = playerImage [2];
		ChoosePlayerPnl.SetActive (false);
		chooseGame.SetActive (true);
	}


	public void PlayGame(){
		start.gotoInApp ();
	}
	public void PlayFreeMode(){
		start.gotoInApp ();
	}

	public void playDemo(){
		PlayerPrefs.SetInt ("demo", 1);
		PlayerPrefs.SetInt ("Player", 0);
		// Demo always plays the first character with texture 0.
		PlayerPrefs.SetInt ("setTexture", 0);
		SceneManager.LoadScene ("Loading");
	}

	public void ChangeName(){
		NamePnl.SetActive (true);
		PlayerName.text=PlayerPrefs.GetString ("PlayerName");
	}
	public void SaveName(){
		string name=PlayerName.text;
		PlayerPrefs.SetString ("PlayerName", name);
		PlayerNameInApp.text=name;

		// A missing or 0 "Started" marks a first run: saving the name then goes straight into
		// gotoInApp; later saves only close the panel.
		if (PlayerPrefs.GetInt ("Started") == 0) {
			PlayerPrefs.SetInt ("Started", 1);
			NamePnl.SetActive (false);
			start.gotoInApp ();
		
		} else {
			NamePnl.SetActive (false);
		}
	}

}
