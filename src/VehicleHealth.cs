/*
 * Watches Health each frame and reacts once when it reaches zero or below, by tag. A "Building"
 * becomes a falling physics body with dust, animation and sound, adds 150 score and is destroyed
 * after 7 seconds. A "Vehicle" turns on DestroyObjectC, stops PatrollingAiC, adds 50 score and
 * counts one kill. Score and counts go to the QuestManager found in Start.
 */
using UnityEngine;

public class VehicleHealth : MonoBehaviour
{
    public int Health;
    public GameObject DustStorm;
    /// <summary>
    /// Makes the death handling run once, even though Health stays at or below zero.
    /// </summary>
    bool temp;
    int maxHealth = 100;
    QuestManager QM;
    public GameObject PointingTarget;
    AudioSource source;

    void Start()
    {
        QM = FindObjectOfType(typeof(QuestManager)) as QuestManager;
        // Start resets Health to 100, overriding any value set in the inspector.
        Health = maxHealth;

        if (PointingTarget)
            if (PointingTarget.GetComponent<AudioSource>())
                source = PointingTarget.GetComponent<AudioSource>();
    }

    void Update()
    {
        if (Health <= 0 && !temp)
        {
            temp = true;

            if (tag == "Building")
            {
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().isKinematic = false;
                if (DustStorm)
                    DustStorm.SetActive(true);
                if (GetComponent<Animator>())
                    GetComponent<Animator>().enabled = true;
                if (GetComponent<BoxCollider>())
                    GetComponent<BoxCollider>().enabled = false;

                QM.currentScore += 150;
                if (source)
                    source.Play();

                // Only in quests 10 and 19 does a building's marker get removed after 5 seconds
                // and counted as destroyed.
                if ((QM.currentQuest == 10 || QM.currentQuest == 19) && PointingTarget)
                {
                    Destroy(PointingTarget, 5f);
                    QM.objectDestroyed += 1;
                }

                Destroy(gameObject, 7f);
            }
            else if (tag == "Vehicle")
            {
                if (GetComponent<DestroyObjectC>())
                    GetComponent<DestroyObjectC>().enabled = true;
                if (GetComponent<PatrollingAiC>())
                    GetComponent<PatrollingAiC>().enabled = false;

                QM.currentScore += 50;
                QM.objectDestroyed += 1;
            }
        }
    }
}
