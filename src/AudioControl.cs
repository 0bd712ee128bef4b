/*
 * Awake stores the last-woken instance as a static, and Start begins the "BGM" entry. PlayNow
 * searches the sound array by name, picks a random clip, and applies each entry's
 * MinTimeBetweenCall cooldown against Time.time. Both overloads work the same way; the second
 * parents the new source under a given Transform so the sound follows it.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Plays sounds by name from the sound list. Each play creates a new child GameObject with its own
/// AudioSource, removed when a sound that does not loop has played through.
/// </summary>
public class AudioControl : MonoBehaviour {

	public AudioItem[] sound;

    AudioClip clip;
    /// <summary>
    /// Set in Awake, so callers can only use it from Start on; with several instances the last one
    /// to wake is kept.
    /// </summary>
    public static AudioControl instance;

	void Awake ()
    {
        instance = this;
	}

    void Start()
    {
       

        PlayNow("BGM");
     }

    public void PlayNow(string name)
	{
		// The loop does not stop at the first match, so every entry with this name is played.
		foreach (AudioItem snd in sound) 
		{
			if(snd.name==name)
			{
                // An entry with no clips keeps the clip from the previous call, because clip is a
                // field and not a local.
                if (snd.clip.Length > 0 )
                 clip = snd.clip[Random.Range(0, snd.clip.Length)];

				// Example: with MinTimeBetweenCall 0.5 and lastTimePlayed 10.0, the sound plays
				// again only once Time.time is 10.5 or later.
				if(snd.lastTimePlayed==-1 || snd.lastTimePlayed+snd.MinTimeBetweenCall <= Time.time)
				{
					if(snd.lastTimePlayed==-1)
						snd.lastTimePlayed=Time.time-snd.MinTimeBetweenCall;

					GameObject gb = new GameObject();
					gb.transform.position=transform.position;
                    gb.transform.parent = transform;

					AudioSource source = gb.AddComponent<AudioSource>();
                    source.clip = clip;
					source.loop=snd.loop;
                    source.volume = snd.volume;
					source.Play();
					// Looping sounds and missing clips leave their GameObject alive under this
					// object.
					if (!snd.loop && clip)
						Destroy (gb, clip.length);

					snd.lastTimePlayed=Time.time;

                   
				}
			}
		}
	}

    /// <summary>
    /// The same rule as the first overload, but the source sits at sourceObj and moves with it.
    /// </summary>
    public void PlayNow(string name,Transform sourceObj)
    {
        foreach (AudioItem snd in sound)
        {
            if (snd.name == name)
            {
                if (snd.clip.Length > 0 )
                  clip = snd.clip[Random.Range(0, snd.clip.Length)];

                if (snd.lastTimePlayed == -1 || snd.lastTimePlayed + snd.MinTimeBetweenCall <= Time.time)
                {
                    if (snd.lastTimePlayed == -1)
                        snd.lastTimePlayed = Time.time - snd.MinTimeBetweenCall;

                    GameObject gb = new GameObject();
                    gb.transform.position = sourceObj.position;
                    gb.transform.parent =sourceObj;

                    AudioSource source = gb.AddComponent<AudioSource>();
                    source.clip = clip;
                    source.loop = snd.loop;
                    source.volume=snd.volume;
                    source.Play();
                    if (!snd.loop && clip)
                        Destroy(gb, clip.length);

                    snd.lastTimePlayed = Time.time;
                }
            }
        }
    }


}
