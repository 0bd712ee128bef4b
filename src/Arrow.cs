using UnityEngine;

public class Arrow : MonoBehaviour
{
    public int counter;
    QuestManager Quests;
    bool temp;
    // Use this for initialization
    void Start()
    {
        // Finds the scene's QuestManager once. The result is null if none exists.
        Quests = FindObjectOfType(typeof(QuestManager)) as QuestManager;
        counter = 0;
    }

    // Update is called once per frame
    void Update()
    {


    }
}
