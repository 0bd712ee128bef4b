/*
 * Runs one quest-based level. On load it reads saved progress from PlayerPrefs, picks the quest
 * entry by the zero-based quest index, places and skins the player, enables companion characters
 * and spawns food and enemies. Update then checks the current quest's goal (distance, food and
 * water counts, or enemy kills) while the game is not stopped, and a met goal starts the level-up
 * coroutine that scores the quest and raises UI events. Button handlers pause, resume, restart, go
 * home or advance, and save position, needs and sky progress to PlayerPrefs before scene changes.
 * Other scripts reach it through the static ins and the static counters, which survive scene loads
 * and are reset in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using MalbersAnimations.Utilities;
using MalbersAnimations;
using Borodar.FarlandSkies.Core.Helpers;
using Borodar.FarlandSkies.LowPoly;

public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the newest instance; other scripts call EatFood, DrinkWater, LevelFail and
    /// the like through it.
    /// </summary>
    public static GamePlay ins;
    #region Developer
    /// <summary>
    /// Written to the "Quest" pref only when setPrefs is on, and then read back as the zero-based
    /// quest index.
    /// </summary>
    public int lvl_no = 1;
    [Space(15), Header("\t ==  Quest =="), Space(15)]
    public bool setPrefs = false;
    #endregion

    #region Quests
    [Space(15)]
    public Quest[] quests = new Quest[2];

    #endregion

    /// <summary>
    /// Guards Update so that a met goal triggers LevelUP or the action only once per scene.
    /// </summary>
    private bool isComplete;

    public enum Distance
    {
        greater, less
    }
    public enum QuestType
    {
        Food, Enemy, Distance
    }

    /// <summary>
    /// Setting of level according to Quest Type
    /// </summary>
    [System.Serializable]
    public class QuestSetting
    {
        /// <summary>
        /// With greater, the goal is met once the two objects are at least distance apart; with
        /// less, once they are within it.
        /// </summary>
        public Distance dist;
        public GameObject distanceOf, distanceFrom;
        public float distance = 30;
        /// <summary>
        /// Passed to the integer Random.Range, whose end is exclusive: the defaults 1 and 3 spawn
        /// one or two enemies.
        /// </summary>
        public int EnemyRangeStart = 1;
        public int EnemyRangeEnd = 3;
        /// <summary>
        /// Food quests finish only when both the eat count and the drink count reach these totals.
        /// </summary>
        public int totalEating = 1;
        public int totalDrinking = 1;
    }

    /// <summary>
    /// Game Mode Class that will be added to the level arrays
    /// </summary>
    [System.Serializable]
    public class Quest
    {
        public string name;
        public GameObject item;
        public QuestType _questType;

        public bool hasEnemies;
        /// <summary>
        /// Enemy quests compare the kill counter against this value, not against the spawn range in
        /// QuestSetting.
        /// </summary>
        public int totalEnemies;

        public QuestSetting _questSetting;

        public Transform bunnyPos;        //Pos of bunny
        public Transform deerGfPos;        //Pos of deer's girlfriend
        public Transform otherCamPos;      //Pos of camera Goes off
        public bool isBunnyAlly;         //Rabbit is Friend and Ally
        public bool isDeerGfAlly;        //Deer GirlFriend is Friend and Ally
        public bool haveCutScene;
        public GameObject cutScene;
        public bool hasAction;
        public float actionWait;
        public string actionMessage;
        public bool noHungerThirst = false;

        [Space(10), TextArea]
        public string instruction;
    }
    #region GamePlay Things
    /// <summary>
    /// Static so other scripts can increase them without a reference; being static they persist
    /// across scene loads, which is why Start sets them to zero.
    /// </summary>
    public static int _questScore;
    public static int _countFoodEat;
    public static int _countDrinkWater;
    public static int _countEnemies;
    /// <summary>
    /// Index into players: 0 for quests before index 6, and 1 from index 6 on.
    /// </summary>
    public static int pId;
    /// <summary>
    /// Zero-based; Awake overwrites it from the "Quest" pref, and the printed quest number adds
    /// one.
    /// </summary>
    public static int _questNo = 1;
    private int _totalScore;
    private int _skin;
    private int _antler;
    int magicUnlock;
    #endregion

    #region Player Settings
    [Space(15), Header("\t ==  Players =="), Space(15)]
    public GameObject[] players;                      // Attach Players prefabs for change the skin
    public SkinnedMeshRenderer FawnSkinMesh;
    public SkinnedMeshRenderer DeerSkinMesh;
    public SkinnedMeshRenderer DeerMagicSkin;
    /// <summary>
    /// Indexed by the saved "Skin" pref for either body mesh.
    /// </summary>
    public Material[] playerMats;
    public Material[] magicMats;
    #endregion
    #region Other Characters
    public GameObject bunnyFrnd, deerGf, bunnyAlly, deerGfMate;
    #endregion

    #region UI GameObjects
    [Space(15), Header("\t ==  UI =="), Space(15)]
    public GameObject pnlMain;
    public GameObject pnlLevelUp, pnlFailed, pnlPause, pnlIns, pnlLvlUpRate, pnlMsg;
    public GameObject map, Controls, btnOK;
    #endregion

    #region UI Texts
    [Space(15), Header("\t ==  Text =="), Space(15)]
    public Text txt_LvlUp;    // Score Text
    public Text txt_LvlFail;    // Score Text
    public Text txt_Ins;    // Instructions Text
    public Text txt_cmplt;
    public Text txt_total;    // Total Text
    public Text txt_Msg;     //Message Show UI
    string Message;
    #endregion

    #region Others
    [Space(15), Header("\t == Others =="), Space(15)]
    public GameObject Pooled;         // For food and enemies instantiate
    public GameObject mainCam, waterZone, ActionGameObject, Tutorial;
    public Transform foodPos, enemyPos, playerParticlPos, startPos;
    public GameObject[] Particles;
    public GameObject[] foodZones, enemies;            // Attach Food and Enemies
    float myTimer;
    Vector3 lastPos;
    Quaternion lastRot;
    #endregion

    #region Events
    [Space(15), Header("\t ==  Events  =="), Space(15)]
    public UnityEvent EventGameStart;
    public UnityEvent EventGamePause;
    public UnityEvent EventGameResume;
    public UnityEvent EventGameOver;
    public UnityEvent EventLevelUp;
    public UnityEvent EventHideGUI;
    public UnityEvent EventShowGUI;
    public UnityEvent EventCompleted;
    #endregion
    #region Ads
    /// <summary>
    /// Static counter for Ok that survives scene loads, so the ad rhythm carries across levels.
    /// </summary>
    static int ads = 0;
    /// <summary>
    /// Starts true, so Update does nothing until Start, StartGame, Ok or Resume clears it.
    /// </summary>
    bool isGameStop = true;
    #endregion
    public bool IsGameStop
    {
        get { return isGameStop; }
        set { isGameStop = value; }
    }
    public bool IsComplete
    {
        get { return isComplete; }
        set { isComplete = value; }
    }

    //      ================== C# Events ================================= //
    private void Awake()
    {
        ins = this;
        Application.targetFrameRate = 60;
        if (setPrefs)
        {
            // Forces the saved quest before the next line reads it back.
            PlayerPrefs.SetInt("Quest", lvl_no);
        }
        _questNo = PlayerPrefs.GetInt("Quest", 0);

        // Assigning skin
        _skin = PlayerPrefs.GetInt("Skin");
        _antler = PlayerPrefs.GetInt("Antler");
        // The skybox cycle is restored only in the scene named "Jungle"; SavePrefs writes the same
        // key back under the same check.
        if (SceneManager.GetActiveScene().name == "Jungle")
        {
            print(PlayerPrefs.GetFloat("CycleProgress", 40));
            SkyboxCycleManager.Instance.CycleProgress = PlayerPrefs.GetFloat("CycleProgress", 40);
        }
        // Instantiating location block
        int tutorialCheck = PlayerPrefs.GetInt("Tutorial", 0);
        // On quest 0 the tutorial object takes the place of the quest item until the "Tutorial"
        // pref is at least 1; when no tutorial object is assigned, the item is shown anyway.
        if (quests[_questNo].item)
        {
            if (_questNo == 0)
            {
                if (tutorialCheck < 1)
                {
                    if (Tutorial)
                        Tutorial.SetActive(true);
                    else
                        quests[_questNo].item.SetActive(true);
                }
                else
                {
                    quests[_questNo].item.SetActive(true);
                }
            }
            else
            {
                quests[_questNo].item.SetActive(true);
            }
        }

        // Quests 0 to 5 use the fawn, which keeps its default material for skin 0; the deer always
        // takes playerMats[_skin].
        if (_questNo < 6)
        {
            //Playing the normal main mesh for player
            pId = 0;
            if (_skin > 0)
                FawnSkinMesh.material = playerMats[_skin];
        }
        else
        {
            //Enabling the deer main mesh for player
            pId = 1;
            DeerSkinMesh.material = playerMats[_skin];
            mainCam.GetComponentInChildren<Camera>().transform.localPosition = new Vector3(0, 0, -5.5f);
        }
        // Setting Antlers for male deer
        if (_antler > 0)
            players[pId].GetComponent<ActiveMeshes>().ChangeMesh(1, _antler - 1);

        print("Quest : " + (_questNo + 1));
        print("Player : " + (pId + 1));

        // Setting Last Position of the player
        if (_questNo == 0 || _questNo >= 12)
        {
            // For quest 0 and for quests from 12 on, the saved position is ignored: before the
            // tutorial is done the player starts at startPos, and afterwards at the object tagged
            // "Position".
            if (tutorialCheck < 1)
            {
                lastPos = startPos.position;
                lastRot = startPos.rotation;
            }
            else
            {
                lastPos = GameObject.FindGameObjectWithTag("Position").transform.position;
                lastRot = GameObject.FindGameObjectWithTag("Position").transform.rotation;
            }
        }
        else
        {
            // Other quests resume where SavePrefs last stored the player, or at the defaults in
            // GetLastPos.
            GetLastPos();
        }
        // The transform is set first and the player object is enabled only afterwards, already in
        // place.
        players[pId].transform.position = lastPos;
        players[pId].transform.rotation = lastRot;
        players[pId].SetActive(true);

        #region Magic
        // Settings Magic on Quest 15 to unlock Magic
        magicUnlock = PlayerPrefs.GetInt("Magic", 0);
        // The magic skin needs both the "Magic" pref and quest index 14 or later; its material is
        // picked at random on each load.
        if (magicUnlock > 0 && _questNo >= 14)
        {
            DeerMagicSkin.material = magicMats[Random.Range(0, magicMats.Length)];
            DeerMagicSkin.gameObject.SetActive(true);
        }
        #endregion

        // Setting Camera and MiniMap
        mainCam.GetComponent<MFreeLookCamera>().m_Target = players[pId].transform;
        map.GetComponentInChildren<bl_MiniMap>().m_Target = players[pId];

        #region Characters Management
        // Setting other Characters
        if (quests[_questNo].bunnyPos)
        {
            // The ally flag picks which of the two bunny objects is enabled and moved to the
            // quest's marker; the deer block below works the same way.
            var bunny = quests[_questNo].isBunnyAlly ? bunnyAlly : bunnyFrnd;
            bunny.SetActive(true);
            bunny.transform.position = quests[_questNo].bunnyPos.position;
            bunny.transform.rotation = quests[_questNo].bunnyPos.rotation;
        }
        if (quests[_questNo].deerGfPos)
        {
            var deer = quests[_questNo].isDeerGfAlly ? deerGfMate : deerGf;
            deer.SetActive(true);
            deer.transform.position = quests[_questNo].deerGfPos.position;
            deer.transform.rotation = quests[_questNo].deerGfPos.rotation;
        }
        #endregion

        // Setting Distance Quest
        if (quests[_questNo]._questType == QuestType.Distance && quests[_questNo]._questSetting.dist == Distance.less)
        {
            // For "get within" distance quests, the player's arrow is shown and aimed at
            // distanceFrom.
            players[pId].GetComponent<PlayerController>().pointingArrow.SetActive(true);
            players[pId].GetComponentInChildren<LookAtStraight>().target = quests[_questNo]._questSetting.distanceFrom.transform;
        }
        // Spawn Food
        SpawnFood();
        // Food always spawns; enemies spawn only when the quest asks for them.
        if (quests[_questNo].hasEnemies)
        {
            //Spawn Enemies
            SpawnEnemies();
        }
    }
    /// <summary>
    /// Resets the time scale and the static counters and loads the saved total score. It then opens
    /// the quest with its cut scene, its typed instruction, or straight controls; only the last
    /// case un-stops the game here.
    /// </summary>
    void Start()
    {
        // Time.timeScale is global and survives scene loads, so a restart from the pause menu
        // would otherwise keep the pause scale.
        Time.timeScale = 1;
        isGameStop = true;
        _totalScore = PlayerPrefs.GetInt("TotalScore");
        _questScore = _countFoodEat = _countEnemies = _countDrinkWater = 0;

        if (quests[_questNo].haveCutScene && quests[_questNo].cutScene)
        {
            quests[_questNo].cutScene.SetActive(true);
        }
        else if (quests[_questNo].instruction != string.Empty)
        {
            pnlIns.SetActive(true);
            StartCoroutine(Wait_String(quests[_questNo].instruction));
        }
        else
        {
            Controls.SetActive(true);
            isGameStop = false;
        }
    }
    void Update()
    {
        // ILevelUp sets isGameStop before its first yield; IsComplete keeps a finished quest
        // from completing again once Resume clears it.
        if (!players[pId] || isGameStop)
            return;
        // Game Type for Distance
        if (quests[_questNo]._questType == QuestType.Distance)
        {
            // Measures the straight-line distance between the two objects every frame; for
            // example, with distance 30 and dist greater, the goal is met on the first frame they
            // are 30 or more units apart.
            float distance = Vector3.Distance(quests[_questNo]._questSetting.distanceFrom.transform.position, quests[_questNo]._questSetting.distanceOf.transform.position);

            if (quests[_questNo]._questSetting.dist == Distance.greater && distance >= quests[_questNo]._questSetting.distance && !IsComplete)
            {
                print("Quest Complete");
                IsComplete = true;
                LevelUP(2f);
            }
            else if (quests[_questNo]._questSetting.dist == Distance.less && distance <= quests[_questNo]._questSetting.distance && !IsComplete)
            {
                // With an action, the quest is handed to ActionControl.PerformAction instead of
                // LevelUP, and IsComplete is still set so this branch runs once.
                if (quests[_questNo].hasAction)
                {
                    StartCoroutine(ActionGameObject.GetComponent<ActionControl>().PerformAction(_questNo));
                }
                else
                {
                    LevelUP(2f);
                }
                print("Quest Complete");
                IsComplete = true;
            }
        }
        else if (quests[_questNo]._questType == QuestType.Food)
        {
            // For example, with totalEating 2 and totalDrinking 1, eating twice is not enough
            // until one drink is also counted.
            if (_countFoodEat >= quests[_questNo]._questSetting.totalEating && _countDrinkWater >= quests[_questNo]._questSetting.totalDrinking && !IsComplete)
            {
                print("Quest Complete");
                IsComplete = true;
                // Food and enemy quests wait 7 seconds before the level-up screen; distance quests
                // wait 2.
                LevelUP(7f);
            }
        }
        else if (quests[_questNo]._questType == QuestType.Enemy && _countEnemies >= quests[_questNo].totalEnemies && !IsComplete)
        {
            print("Quest Complete");
            IsComplete = true;
            LevelUP(7f);
        }
    }
    /// <summary>
    /// Unlike Start, this shows the instruction and also enables the controls and un-stops the game
    /// in one call.
    /// </summary>
    public void StartGame()
    {
        if (quests[_questNo].instruction != string.Empty)
        {
            pnlIns.SetActive(true);
            StartCoroutine(Wait_String(quests[_questNo].instruction));
        }
        Controls.SetActive(true);
        isGameStop = false;
    }
    /// <summary>
    /// Stores the active player's position and rotation, hunger, thirst and, in "Jungle", the sky
    /// cycle; GetLastPos and Awake read these keys back.
    /// </summary>
    public void SavePrefs()
    {
        // Rotation is stored as Euler angles, matching what GetLastPos reads back.
        float x, y, z, Xr, Yr, Zr;
        x = players[pId].transform.position.x;
        y = players[pId].transform.position.y;
        z = players[pId].transform.position.z;
        Xr = players[pId].transform.eulerAngles.x;
        Yr = players[pId].transform.eulerAngles.y;
        Zr = players[pId].transform.eulerAngles.z;
        PlayerPrefs.SetFloat("PosX", x);
        PlayerPrefs.SetFloat("PosY", y);
        PlayerPrefs.SetFloat("PosZ", z);
        PlayerPrefs.SetFloat("RotX", Xr);
        PlayerPrefs.SetFloat("RotY", Yr);
        PlayerPrefs.SetFloat("RotZ", Zr);

        // Reads hunger and thirst from the static PlayerController.ins, not from players[pId].
        PlayerPrefs.SetFloat("Hunger", PlayerController.ins.Hunger);
        PlayerPrefs.SetFloat("Thirst", PlayerController.ins.Thirst);

        if (SceneManager.GetActiveScene().name == "Jungle")
        {
            PlayerPrefs.SetFloat("CycleProgress", SkyboxCycleManager.Instance.CycleProgress);
        }
    }
    /// <summary>
    /// Each key falls back to a fixed spawn point when it was never saved.
    /// </summary>
    void GetLastPos()
    {
        lastPos.x = PlayerPrefs.GetFloat("PosX", 7.69f);
        lastPos.y = PlayerPrefs.GetFloat("PosY", -0.2f);
        lastPos.z = PlayerPrefs.GetFloat("PosZ", -90.63f);
        lastRot = Quaternion.Euler(PlayerPrefs.GetFloat("RotX", 0), PlayerPrefs.GetFloat("RotY", 40.321f), PlayerPrefs.GetFloat("RotZ", 0));
    }

    // Level UP

    public IEnumerator ILevelUp(float time)
    {
        // Stops the game at once so Update stops checking, then waits time seconds, stops the
        // music and plays the level-up sound.
        Debug.Log("LevelUp");
        // Game State Stop
        isGameStop = true;

        yield return new WaitForSeconds(time);

        // Music Stop
        GameObject.Find("Music").GetComponent<AudioSource>().Stop();

        // Play Sound
        GlobalAudioPlayer.audioPlayer.playSFX("LevelUp");

        yield return new WaitForSeconds(1);
        // The range end is exclusive, so the bonus is 30 to 49: a quest score of 10 shows 40 to
        // 59, and that sum plus the total loaded in Start is saved.
        int score = _questScore + Random.Range(30, 50);
        PlayerPrefs.SetInt("TotalScore", score + _totalScore);
        txt_LvlUp.text = score.ToString();

        // Show Text
        if ((_questNo) % 3 == 0 && _questNo != 0)
        {
            // Quest indices 3, 6, 9 and so on hide the HUD and show the rating panel instead of
            // raising EventLevelUp; CancelRate or LvlUpRate then finish through ILevelUpRate.
            pnlMain.SetActive(false);
            Controls.SetActive(false);
            map.GetComponentInChildren<Canvas>().enabled = false;
            pnlLvlUpRate.SetActive(true);
        }
        else
        {
            // Call Events
            EventLevelUp.Invoke();
        }
    }
    // Level Failed

    public IEnumerator ILevelFailed(float time)
    {
        // Failure waits half a second before stopping the game; the time argument is not read.
        yield return new WaitForSeconds(0.5f);
        isGameStop = true;

        // Music Stop
        GameObject.Find("Music").GetComponent<AudioSource>().Stop();

        // Play Sound
        GlobalAudioPlayer.audioPlayer.playSFX("LevelFail");

        yield return new WaitForSeconds(1.5f);
        // Unlike level-up, no bonus is added here, only the quest score.
        PlayerPrefs.SetInt("TotalScore", _questScore + _totalScore);

        // Show Text
        txt_LvlFail.text = _questScore.ToString();
        EventGameOver.Invoke();
    }
    public IEnumerator ILevelUpRate()
    {
        // Rolls a new bonus and rewrites TotalScore from the total loaded in Start, so it replaces
        // the value ILevelUp saved rather than adding to it.
        int score = _questScore + Random.Range(30, 50);
        PlayerPrefs.SetInt("TotalScore", score + _totalScore);
        txt_LvlUp.text = score.ToString();
        yield return new WaitForSeconds(0.5f);
        EventLevelUp.Invoke();
    }
    public IEnumerator Wait_String(string s)
    {
        // Types the text one character every 0.08 seconds of scaled time, so 50 characters take
        // about 4 seconds, and then shows the OK button.
        Message = s;
        txt_Ins.text = string.Empty;
        foreach (char c in Message.ToCharArray())
        {
            txt_Ins.text = txt_Ins.text + c;
            yield return new WaitForSeconds(0.08f);
        }
        btnOK.SetActive(true);
    }

    public void LevelUP(float time)
    {
        StartCoroutine(ILevelUp(time));
    }
    public void LevelFail(float time)
    {
        StartCoroutine(ILevelFailed(time));
    }

    // Button Events //
    public void PlaySound()
    {
        GlobalAudioPlayer.audioPlayer.playSFX("ButtonSound");
    }
    /// <summary>
    /// Game Pause
    /// </summary>
    public void Pause()
    {
        PlaySound();
        isGameStop = true;
        // Uses a tiny non-zero scale instead of zero, so timed waits run about a thousand times
        // slower while paused instead of stopping outright.
        Time.timeScale = 0.00099f;
        EventGamePause.Invoke();
    }
    /// <summary>
    /// Game Rate
    /// </summary>
    public void Rate()
    {
        PlaySound();
        Application.OpenURL("itms-apps://itunes.apple.com/app/APP_ID");
    }
    /// <summary>
    /// Game Resume
    /// </summary>
    public void Resume()
    {
        PlaySound();
        Time.timeScale = 1;
        isGameStop = false;
        EventGameResume.Invoke();
    }
    /// <summary>
    /// Game Restart
    /// </summary>
    public void Restart()
    {
        ConsoliAds.Instance.ShowInterstitial(2);
        PlaySound();
        // Reloads the current scene by build index; Awake reads the quest from PlayerPrefs again,
        // so nothing from this attempt is kept unless it was already saved.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    /// <summary>
    /// Game Home
    /// </summary>
    public void Home()
    {
        PlaySound();
        // Position is saved only when leaving from the pause or level-up panel, so quitting from
        // the fail panel keeps the previous save.
        if (pnlPause.activeInHierarchy || pnlLevelUp.activeInHierarchy)
        {
            SavePrefs();
        }
        SceneManager.LoadScene("MainMenu");
    }
    /// <summary>
    /// Game Next Level
    /// </summary>
    public void NextLevel()
    {
        PlaySound();
        // Saving comes before MarkLevelCompleted so that the next scene's Awake can restore the
        // player; LoadScene takes effect on a later frame, so the interstitial call still runs.
        SavePrefs();
        MarkLevelCompleted();
        ConsoliAds.Instance.ShowInterstitial(1);
    }

    private void MarkLevelCompleted()
    {
        // For example, with 16 quests, index 14 advances to 15, while index 15 raises
        // EventCompleted and stays where it is.
        if (_questNo + 1 < quests.Length)
        {
            _questNo += 1;
            print(_questNo);
            PlayerPrefs.SetInt("Quest", _questNo);
            SceneManager.LoadScene("Loading");
        }
        else
        {
            EventCompleted.Invoke();
        }
    }

    public void ResetQuests()
    {
        // Only the quest index is reset; the score, skin and saved position keys stay.
        _questNo = 0;
        print(_questNo);
        PlayerPrefs.SetInt("Quest", _questNo);
        SceneManager.LoadScene("Loading");
    }

    public void CancelRate()
    {
        pnlLvlUpRate.SetActive(false);
        StartCoroutine(ILevelUpRate());
    }

    public void LvlUpRate()
    {
        Rate();
        pnlLvlUpRate.SetActive(false);
        StartCoroutine(ILevelUpRate());
    }
    /// <summary>
    /// Game Start
    /// </summary>
    public void Ok()
    {
        // Shows an interstitial on the first call and then on every fourth one: ads goes from 0
        // (show) to 1, 2 and 3, then 4 wraps to 0, so the fifth call shows again.
        if (ads == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(0);
            ads = 1;
        }
        else
        {
            ads++;
            if (ads == 4)
            {
                ads = 0;
            }
        }
        EventGameStart.Invoke();
        isGameStop = false;
        if (_questNo == 0)
        {
            // On quest 0, the archer from the cut scene controller is enabled once the player
            // starts.
            CutSceneController.ins.Archer.SetActive(true);
        }
    }
    ///Switching on and off the cameras
    public void iCamSwitchOn(GameObject camOff)
    {
        // Restores the main camera and the HUD, but not the Controls that iCamSwitchOff hid.
        camOff.SetActive(false);
        mainCam.SetActive(true);
        pnlMain.SetActive(true);
    }
    public void iCamSwitchOff(GameObject camera)
    {
        mainCam.SetActive(false);
        pnlMain.SetActive(false);
        Controls.SetActive(false);
        camera.SetActive(true);
    }
    // Events

    /// <summary>
    /// Eating food to reduce the hunger
    /// </summary>
    public void EatFood()
    {
        // The counter feeds the Food quest check in Update; each meal also passes 25 to EatDrink.
        _countFoodEat++;
        players[pId].GetComponent<PlayerController>().EatDrink(25, 0);
    }
    /// <summary>
    /// Drinking water to reduce the thirst
    /// </summary>
    public void DrinkWater()
    {
        _countDrinkWater++;
        players[pId].GetComponent<PlayerController>().EatDrink(0, 25);
    }

    #region Spawning
    /// <summary>
    /// Spawn Food in the scene
    /// </summary>
    public void SpawnFood()
    {
        // GetComponentsInChildren includes foodPos's own transform at index 0, which is why min is
        // 1 and spawn indices start at 1.
        Transform[] poses = foodPos.GetComponentsInChildren<Transform>();
        // The integer range end is exclusive, so totalPos is 20 to Length−1 and indices 1 to
        // totalPos stay in bounds; for example, 26 transforms give 20 to 25 spawns.
        int totalPos = Random.Range(20, poses.Length);
        int min = 1;
        int[] spawnPos = UniqueRandomNumbers(min, totalPos);

        if (poses.Length > 1)
        {
            for (int i = 0; i < totalPos; i++)
            {
                GameObject foods = Instantiate(foodZones[Random.Range(0, foodZones.Length)], poses[spawnPos[i]].position, poses[spawnPos[i]].rotation);
                foods.SetActive(true);
                foods.transform.parent = Pooled.transform;
                if (quests[_questNo]._questType == QuestType.Food)
                {
                    // On food quests each spawned item is shown on the minimap.
                    foods.GetComponent<bl_MiniMapItem>().enabled = true;
                }
            }
        }
    }

    public void SpawnEnemies()
    {
        Transform[] poses = enemyPos.GetComponentsInChildren<Transform>();
        // Uses the same index scheme as food, so the enemyPos transforms must outnumber the
        // largest spawn count.
        int totalPos = Random.Range(quests[_questNo]._questSetting.EnemyRangeStart, quests[_questNo]._questSetting.EnemyRangeEnd);
        int min = 1;
        int[] spawnPos = UniqueRandomNumbers(min, totalPos);
        for (int i = 0; i < totalPos; i++)
        {
            GameObject enemy = Instantiate(enemies[Random.Range(0, enemies.Length)], poses[spawnPos[i]].position, poses[spawnPos[i]].rotation);
            enemy.SetActive(true);
            enemy.transform.parent = Pooled.transform;
        }
    }

    /// <summary>
    /// Gets Unique Random numbers for spawning Food and enemies
    /// </summary>
    public int[] UniqueRandomNumbers(int min, int limit)
    {
        // Inside-out shuffle: each step puts min+i at a random slot among the first i+1 and moves
        // that slot's old value to the end. The result is min to min+limit−1 in random order with
        // no repeats; for example, min 1, limit 3 and rolls 0, 0, 1 give {2, 3, 1}. A limit of 0
        // returns an empty array.
        int[] numbers = new int[limit];
        for (int i = 0; i < limit; i++)
        {
            int r = Random.Range(0, i + 1);
            numbers[i] = numbers[r];
            numbers[r] = min + i;
        }
        return numbers;
    }
    #endregion
}
