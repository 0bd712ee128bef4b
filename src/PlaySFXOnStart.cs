/*
 * Plays the named effect once at this object, parented to it.
 */
using UnityEngine;

public class PlaySFXOnStart : MonoBehaviour {

	public string sfx;
	void Start () {
		GlobalAudioPlayer.PlaySFXAtPosition(sfx, transform.position, transform);
	}
}
