/*
 * Static entry point for sounds that forwards each call to one shared AudioPlayer and does nothing
 * until audioPlayer is assigned.
 */
using UnityEngine;

public static class GlobalAudioPlayer {

	public static BeatEmUpTemplate.AudioPlayer audioPlayer;

	public static void PlaySFX(string sfxName) {
		// Empty names are skipped, but a null name passes this check and is forwarded.
		if(audioPlayer != null && sfxName != string.Empty){
			audioPlayer.playSFX(sfxName);
		}
	}

	public static void PlaySFXAtPosition(string sfxName, Vector3 position ) {
		if(audioPlayer != null && sfxName != string.Empty){
			audioPlayer.playSFXAtPosition(sfxName, position );
		}
	}

	public static void PlaySFXAtPosition(string sfxName, Vector3 position, Transform parent ) {
		if(audioPlayer != null && sfxName != string.Empty){
			audioPlayer.playSFXAtPosition(sfxName, position, parent );
		}
	}

	public static void PlayMusic(string musicName){
		if(audioPlayer != null ){
			audioPlayer.playMusic(musicName);
		}
	}


}
