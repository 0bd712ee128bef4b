using UnityEngine;
using System.Collections;

public class DisableAfterTime : MonoBehaviour {
    [SerializeField]
    [Range (1, 30)]
	public float time = 4.0f;
	
	IEnumerator Start ()
	{
		// Unity runs a coroutine Start; the wait is in scaled seconds.
		yield return new WaitForSeconds(time);
		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
