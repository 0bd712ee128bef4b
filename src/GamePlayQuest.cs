/*
 * Sets up the player for quests. Start resets the time scale and, on some quest numbers, activates
 * allies one every two seconds through ActiveAlly. Running into a Props object with a Rigidbody
 * wakes that body and pushes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlayQuest : MonoBehaviour
{

    QuestManager questManager;
    GameObject mainModel;
    public GameObject[] Ally;

    [HideInInspector]
    public Transform PopUpsPrefab;

    StatusC status;
    public bool triger;

    // Use this for initialization
    void Start()
    {
        questManager = FindObjectOfType(typeof(QuestManager)) as QuestManager;
        // Restores normal speed, since a time scale of 0 would stall the WaitForSeconds in
        // ActiveAlly.
        Time.timeScale = 1f;

        mainModel = gameObject;

        status = GetComponent<StatusC>();
        // Allies come only on quests 3, 4, 13, 17, 18 and 20 upward, so quest 19, for example,
        // gets none.
        if (questManager.currentQuest == 3 || questManager.currentQuest == 4 || questManager.currentQuest == 13 ||
            questManager.currentQuest == 17 || questManager.currentQuest == 18 || questManager.currentQuest >= 20)
        {
            StartCoroutine(ActiveAlly());
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnControllerColliderHit(ControllerColliderHit other)
    {
        if (other.gameObject.tag == "Props" && other.gameObject.GetComponent<Rigidbody>())
        {
            // A kinematic body ignores forces, so it is switched to a dynamic, gravity-affected
            // body first. The push is always (750, 250, 0) in world space.
            if (other.gameObject.GetComponent<Rigidbody>().isKinematic)
            {
                other.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                other.gameObject.GetComponent<Rigidbody>().useGravity = true;
            }
            other.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(1.5f, 0.5f, 0) * 500);
        }
    }

    void OnTriggerStay(Collider other)
    {

    }
    void OnTriggerExit(Collider other)
    {

    }

    IEnumerator waitForCam()
    {

        yield return new WaitForSeconds(1.5f);

    }
    IEnumerator ActiveAlly()
    {
        foreach (GameObject ally in Ally)
        {
            ally.SetActive(true);
            ally.transform.position = ally.GetComponent<AIfriendC>().master.transform.position - new Vector3(0, 0, 5);
            yield return new WaitForSeconds(2);
        }
    }
}
