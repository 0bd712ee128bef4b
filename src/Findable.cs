using UnityEngine;

public class Findable : MonoBehaviour
{
    bool Temp;
    QuestManager Quest;
    // Use this for initialization
    void Start()
    {

        // Caches the scene's QuestManager, which is null when the scene has none.
        Quest = FindObjectOfType(typeof(QuestManager)) as QuestManager;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
