/*
 * Plays fixed camera shots in sequence, with each CutScene giving the camera's pose and how many
 * seconds it is held. Update counts t down, then advances cutSceneIndex. After the last shot it
 * returns the camera, starts the game and disables itself.
 */
using UnityEngine;

public class CutSceneManager : MonoBehaviour {

	public static CutSceneManager ins;
	public GameObject cutSceneCam;
	public static int cutSceneIndex;
	public float t;

	[System.Serializable]
	public class CutScene
	{
		public Transform startPos;
		[Range(1,15)]
		public float time = 3;
	}
	public CutScene[] cutScenes = new CutScene[1];


	public void Awake()
	{
		ins = this;
	}

	void Start () {
		cutSceneIndex = 0;
		// Start needs at least one entry, because an empty array throws here.
		t = cutScenes[cutSceneIndex].time;

		GamePlay.ins.iCamSwitchOff(cutSceneCam);
		cutSceneCam.transform.position = cutScenes[cutSceneIndex].startPos.position;
		cutSceneCam.transform.rotation = cutScenes[cutSceneIndex].startPos.rotation;

	}
	 
	// Update is called once per frame
	void Update () {
		if (t > 0)
		{
			t -= Time.deltaTime;
		} else {
			
			cutSceneIndex ++;
			if (cutSceneIndex >= cutScenes.Length)
			{
				// After the last one, back to the main camera and into play, as CutSceneController ends.
				GamePlay.ins.iCamSwitchOn(cutSceneCam);
				GamePlay.ins.StartGame();
				enabled = false;
				return;
			}

			t = cutScenes[cutSceneIndex].time;
			cutSceneCam.transform.position = cutScenes[cutSceneIndex].startPos.position;
			cutSceneCam.transform.rotation = cutScenes[cutSceneIndex].startPos.rotation;
		}
	}
}
