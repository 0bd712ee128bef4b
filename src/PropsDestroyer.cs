using UnityEngine;
using System.Collections;

/// <summary>
/// Attached to destroyable props: shows a +Gain popup on spawn and removes the prop a while later.
/// </summary>
public class PropsDestroyer : MonoBehaviour {
	public GameObject popUp;
	public GameObject particle;

	public int Gain;

	//it is attached for playsible obstacles
	GameObject Player;
	// Use this for initialization
	IEnumerator Start () {
		tag="Props";
		if (!Player) {
			Player=GameObject.FindGameObjectWithTag("Player");
		}
		//add score of dears throofies orbs
		if (popUp) {
			Transform popUpLife=Instantiate(popUp.transform,transform.position,transform.rotation);
			popUpLife.GetComponent<DamagePopupC>().damage="+"+Gain;
			popUpLife.GetComponent<DamagePopupC>().fontStyle.normal.textColor=Color.green;
		}
		//wait for 5 second then destroy the props
		if (GetComponent<Collider> ()) {
			yield return new WaitForSeconds(5);
			GetComponent<Collider>().enabled=false;
			Destroy(gameObject,7);
		}
	}
}
