/*
 * Inspector-filled per-quest spawn settings, three entries by default.
 */
using UnityEngine;

public class PlayerQuestDataC : MonoBehaviour {
	public QuestSetting[] MyQuest=new QuestSetting[3];
}
[System.Serializable]
public class QuestSetting{
	public int StopSpawing;
	public int SpawnTime;
}
