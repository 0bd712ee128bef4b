/*
 * Switches between the main menu and the in-app panel, starting with the main menu shown.
 */
using UnityEngine;

public class gameStartPoint: MonoBehaviour {

	public GameObject MainMenu;
	public GameObject InApp;
	inappurchase setValues;
	
	void Start () 
	{
		MainMenu.SetActive(true);
		InApp.SetActive(false);
		setValues=FindObjectOfType(typeof(inappurchase))as inappurchase;
	}
	
	public void gotoMainMenu()
	{
		InApp.SetActive(false);
		MainMenu.SetActive(true);
	}
	public void gotoInApp()
	{
		MainMenu.SetActive(false);
		InApp.SetActive(true);
	}
}
