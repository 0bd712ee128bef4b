/*
 * Inspector entry that AudioControl finds by name to pick, play and throttle a sound.
 */
using UnityEngine;

[System.Serializable]
public class AudioItem
{
	public string name;
    public float volume=1;
    [HideInInspector]
	public float lastTimePlayed;
	public float MinTimeBetweenCall;
	public bool loop;
    public AudioClip[] clip;
}
