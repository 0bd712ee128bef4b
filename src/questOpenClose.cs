/*
 * Toggles the quest tray. Each OpenClose call flips isOpen and plays the slide or slide-back
 * animation. After 1.5 seconds it swaps the button sprite to questTray[1] when closed or
 * questTray[0] when open. The tray starts open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class questOpenClose : MonoBehaviour 
{
	public Sprite[] questTray;
	public Button openCloseBtn;
	Animator anim;
	bool isOpen=true;

	void Start () 
	{
		anim=GetComponent<Animator>();
	}
	
	public void OpenClose()
	{
		isOpen=!isOpen;
		if(!isOpen)
			{
			anim.Play("QuestSlide");
			StartCoroutine(wait(1));
			}
		else
			{
			anim.Play("QuestSlideR");
			StartCoroutine(wait(0));
			}
	}

	IEnumerator wait(int x)
	{
		// The wait is always 1.5 seconds; the argument only picks the sprite index.
		yield return new WaitForSeconds(1.5f);
		openCloseBtn.GetComponent<Image>().sprite=questTray[x];
	}

}
