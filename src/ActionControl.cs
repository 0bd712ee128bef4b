/*
 * Plays a scripted cut-scene for a quest action picked by an integer id, reading and changing
 * state on the shared GamePlay.ins object for the quest at GamePlay._questNo. Most branches place
 * the action camera at the quest's otherCamPos through CamPos, aim its RotateCameraAround at a
 * target, then move the view off the main camera with CamSwitch. Branches then spawn particles,
 * swap live characters for dummies or moved copies, open a cage door, show the quest's
 * actionMessage and call LevelUP. Ids 5 and 12 return to the main camera themselves and repoint
 * the quest's distance check. Id 14 never switches camera, and an id with no branch only prints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene objects that the cut-scenes show or move; the quest data and shared UI come from
/// GamePlay.ins.
/// </summary>
public class ActionControl : MonoBehaviour {

    [Space(15)]
    [Header("\t ==  Action Elements ==")]
    [Space(15)]
    public GameObject actionCam;
    /// <summary>
    /// Kept inactive until id 4 turns it on in place of the destroyed bunnyAlly.
    /// </summary>
    public GameObject dummyRabbit;
   
    /// <summary>
    /// Its child Animator plays "DoorOpen" in id 5, and it then becomes the quest's new
    /// distanceFrom target.
    /// </summary>
    public GameObject cage;

    /// <summary>
    /// Turned on by id 9 after the live deerGfMate is destroyed.
    /// </summary>
    public GameObject dummyDeerMate;
    /// <summary>
    /// Cage used by id 12 in the same way that id 5 uses cage.
    /// </summary>
    public GameObject mateCage;

    bool isDone;
	// Use this for initialization
	void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    /// <summary>
    /// Because this method yields, it must be run through StartCoroutine; calling it directly only
    /// creates the enumerator and runs no branch.
    /// </summary>
    public IEnumerator PerformAction(int id)
    {
        print(id);
        

        // Id 3 never yields, so the whole branch finishes in the frame it is started, with the
        // camera aimed at bunnyFrnd rather than the quest's distanceFrom.
        if (id == 3)
        {
            CamPos();

            actionCam.GetComponent<RotateCameraAround>().ObjectLookAt = GamePlay.ins.bunnyFrnd.transform;
            CamSwitch(GamePlay.ins.mainCam, actionCam, GamePlay.ins.EventHideGUI);

            print(GamePlay.ins.quests[GamePlay._questNo].actionMessage);

            // Only a null message is skipped; an empty string still opens the panel with blank
            // text.
            if (GamePlay.ins.quests[GamePlay._questNo].actionMessage != null)
            {
                GamePlay.ins.txt_Msg.text = GamePlay.ins.quests[GamePlay._questNo].actionMessage;
                GamePlay.ins.pnlMsg.SetActive(true);
            }

           GamePlay.ins.LevelUP(7);
        }
        else if(id==4)
        {
            CamPos();

            actionCam.GetComponent<RotateCameraAround>().ObjectLookAt = GamePlay.ins.quests[GamePlay._questNo]._questSetting.distanceFrom.transform;
            // The 0.1 second delay lets the dummy appear in the same frame before the live ally is
            // gone.
            Destroy(GamePlay.ins.bunnyAlly, 0.1f);
            dummyRabbit.SetActive(true);

            CamSwitch(GamePlay.ins.mainCam, actionCam, GamePlay.ins.EventHideGUI);
            GamePlay.ins.LevelUP(10);

        }
        else if (id == 5)
        {
            CamPos();

            actionCam.GetComponent<RotateCameraAround>().ObjectLookAt = GamePlay.ins.quests[GamePlay._questNo]._questSetting.distanceFrom.transform;
            CamSwitch(GamePlay.ins.mainCam, actionCam, GamePlay.ins.EventHideGUI);

        

            // The camera holds for 2 seconds, and then 1.5 seconds more while the door animates,
            // before the friend is swapped for the ally.
            yield return new WaitForSeconds(2);
            cage.GetComponentInChildren<Animator>().Play("DoorOpen");
            yield return new WaitForSeconds(1.5f);

            // bunnyFrnd is destroyed and bunnyAlly is placed at the quest's bunnyPos, then turned
            // on with an AIfriendC speed of 4.
            Destroy(GamePlay.ins.bunnyFrnd);
            GamePlay.ins.bunnyAlly.transform.position = GamePlay.ins.quests[GamePlay._questNo].bunnyPos.position;
            GamePlay.ins.bunnyAlly.transform.rotation = GamePlay.ins.quests[GamePlay._questNo].bunnyPos.rotation;
            GamePlay.ins.bunnyAlly.SetActive(true);
            GamePlay.ins.bunnyAlly.GetComponent<AIfriendC>().speed = 4f;

            if (GamePlay.ins.quests[GamePlay._questNo].actionMessage != null)
            {
                GamePlay.ins.txt_Msg.text = GamePlay.ins.quests[GamePlay._questNo].actionMessage;
                GamePlay.ins.pnlMsg.SetActive(true);
            }

            yield return new WaitForSeconds(2);

            // Switching back fires EventShowGUI before the action camera turns off, about 5.5
            // seconds after the branch began.
            CamSwitch(actionCam, GamePlay.ins.mainCam, GamePlay.ins.EventShowGUI);
            GamePlay.ins.players[GamePlay.pId].GetComponentInChildren<SimpleBlobShadow>().gameObject.SetActive(false);
            // After this the quest's distance setting points at the cage with distance 27 and
            // Distance.greater in place of its old target.
            GamePlay.ins.IsComplete = false;
            GamePlay.ins.quests[GamePlay._questNo]._questSetting.distanceFrom = cage; 
            GamePlay.ins.quests[GamePlay._questNo]._questSetting.distance = 27;
            GamePlay.ins.quests[GamePlay._questNo]._questSetting.dist = GamePlay.Distance.greater;


        }
        else if (id == 7)
        {
            CamPos();
            // The effect is destroyed 5 seconds after it spawns; the actionWait delay below lets
            // it play on the main camera before the cut.
            Destroy(Instantiate(GamePlay.ins.Particles[0],GamePlay.ins.playerParticlPos.position,GamePlay.ins.playerParticlPos.rotation),5);

            yield return new WaitForSeconds(GamePlay.ins.quests[GamePlay._questNo].actionWait);

            actionCam.GetComponent<RotateCameraAround>().ObjectLookAt = GamePlay.ins.quests[GamePlay._questNo]._questSetting.distanceFrom.transform;
            CamSwitch(GamePlay.ins.mainCam, actionCam, GamePlay.ins.EventHideGUI);

            if (GamePlay.ins.quests[GamePlay._questNo].actionMessage != null)
            {
                GamePlay.ins.txt_Msg.text = GamePlay.ins.quests[GamePlay._questNo].actionMessage;
                GamePlay.ins.pnlMsg.SetActive(true);
            }

            GamePlay.ins.LevelUP(10);

        }
        else if (id == 9)
        {
            CamPos();

            yield return new WaitForSeconds(GamePlay.ins.quests[GamePlay._questNo].actionWait);

            actionCam.GetComponent<RotateCameraAround>().ObjectLookAt = GamePlay.ins.quests[GamePlay._questNo]._questSetting.distanceFrom.transform;
            // Same swap as id 4, but for the deer mate, and after an actionWait pause.
            Destroy(GamePlay.ins.deerGfMate, 0.1f);
            dummyDeerMate.SetActive(true);

            CamSwitch(GamePlay.ins.mainCam, actionCam, GamePlay.ins.EventHideGUI);
            GamePlay.ins.LevelUP(10);

        }

        else if (id == 11)
        {
            CamPos();

            // This effect lives 15 seconds, and this branch shows no message.
            Destroy(Instantiate(GamePlay.ins.Particles[1], GamePlay.ins.playerParticlPos.position, GamePlay.ins.playerParticlPos.rotation), 15);

            yield return new WaitForSeconds(GamePlay.ins.quests[GamePlay._questNo].actionWait);

            actionCam.GetComponent<RotateCameraAround>().ObjectLookAt = GamePlay.ins.quests[GamePlay._questNo]._questSetting.distanceFrom.transform;
            CamSwitch(GamePlay.ins.mainCam, actionCam, GamePlay.ins.EventHideGUI);

            GamePlay.ins.LevelUP(5);

        }
        else if (id == 12)
        {
            CamPos();

            actionCam.GetComponent<RotateCameraAround>().ObjectLookAt = GamePlay.ins.quests[GamePlay._questNo]._questSetting.distanceFrom.transform;
            CamSwitch(GamePlay.ins.mainCam, actionCam, GamePlay.ins.EventHideGUI);
            // Unlike id 5, the camera switches before the 2 second wait, so the wait runs on the
            // action camera.
            yield return new WaitForSeconds(2);

            mateCage.GetComponentInChildren<Animator>().Play("DoorOpen");
            yield return new WaitForSeconds(1.5f);
            

            // deerGf is removed and deerGfMate is moved to the quest's deerGfPos and shown, as
            // bunnyAlly is in id 5.
            Destroy(GamePlay.ins.deerGf);
            GamePlay.ins.deerGfMate.transform.position = GamePlay.ins.quests[GamePlay._questNo].deerGfPos.position;
            GamePlay.ins.deerGfMate.transform.rotation = GamePlay.ins.quests[GamePlay._questNo].deerGfPos.rotation;
            GamePlay.ins.deerGfMate.SetActive(true);

            if (GamePlay.ins.quests[GamePlay._questNo].actionMessage != null)
            {
                GamePlay.ins.txt_Msg.text = GamePlay.ins.quests[GamePlay._questNo].actionMessage;
                GamePlay.ins.pnlMsg.SetActive(true);
            }

            yield return new WaitForSeconds(2);
            CamSwitch(actionCam, GamePlay.ins.mainCam, GamePlay.ins.EventShowGUI);
            GamePlay.ins.players[GamePlay.pId].GetComponentInChildren<SimpleBlobShadow>().gameObject.SetActive(false);
            GamePlay.ins.IsComplete = false;

            // The distance check now uses mateCage, with the same 27 and greater setting as id 5.
            GamePlay.ins.quests[GamePlay._questNo]._questSetting.distanceFrom = mateCage;
            GamePlay.ins.quests[GamePlay._questNo]._questSetting.distance = 27;
            GamePlay.ins.quests[GamePlay._questNo]._questSetting.dist = GamePlay.Distance.greater;

        }
        else if (id == 14)
        {
            // Id 14 hides the quest's distanceFrom object and spawns its effect at the player
            // rather than at playerParticlPos.
            GamePlay.ins.quests[GamePlay._questNo]._questSetting.distanceFrom.SetActive(false);
            Destroy(Instantiate(GamePlay.ins.Particles[2], GamePlay.ins.players[GamePlay.pId].transform.position, GamePlay.ins.players[GamePlay.pId].transform.rotation), 10f);

            yield return new WaitForSeconds(GamePlay.ins.quests[GamePlay._questNo].actionWait);

            // The "Magic" flag is stored in PlayerPrefs, so it stays set across sessions.
            PlayerPrefs.SetInt("Magic", 1);
            // Random.Range with int bounds excludes the upper bound, so any index from 0 to
            // Length-1 can be picked; magicMats must not be empty.
            GamePlay.ins.DeerMagicSkin.material = GamePlay.ins.magicMats[Random.Range(0, GamePlay.ins.magicMats.Length)];
            GamePlay.ins.DeerMagicSkin.gameObject.SetActive(true);

            if (GamePlay.ins.quests[GamePlay._questNo].actionMessage != null)
            {
                GamePlay.ins.txt_Msg.text = GamePlay.ins.quests[GamePlay._questNo].actionMessage;
                GamePlay.ins.pnlMsg.SetActive(true);
            }

            GamePlay.ins.LevelUP(7);

        }
    }

    /// <summary>
    /// Reads the current quest's otherCamPos, so _questNo must already point at the quest whose
    /// action is running.
    /// </summary>
    void CamPos()
    { 
     actionCam.transform.position = GamePlay.ins.quests[GamePlay._questNo].otherCamPos.position;
     actionCam.transform.rotation = GamePlay.ins.quests[GamePlay._questNo].otherCamPos.rotation;
    }

      /// <summary>
      /// The event runs first, while camOff is still active; then camOff turns off before camOn
      /// turns on.
      /// </summary>
      public void CamSwitch(GameObject camOff,GameObject camOn,UnityEngine.Events.UnityEvent evnt)
         {
            evnt.Invoke();
             camOff.SetActive(false);
             camOn.SetActive(true);
         }


}
