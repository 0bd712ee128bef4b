/*
 * Drives whole quests through the Play base and asserts on what the game leaves behind. Each test
 * sets PlayerPrefs first, starts a quest by zero-based number (with a scene name for later
 * quests), and advances time with Wait. It then sends clicks and moves through Do and checks scene
 * objects, Time.timeScale, stored prefs and Engine.Log. Begin and Kills are the two shared steps:
 * Begin gets past the opening instruction, and Kills ends enemy fights at once.
 */
using System.Linq;
using Borodar.FarlandSkies.LowPoly;
using MalbersAnimations;
using UnityEngine;
using Xunit;

/// <summary>
/// Every helper used here comes from Play and is unqualified: Quest, Wait, Find, Active, Do,
/// TextOf, NoExceptions and Engine.
/// </summary>
public class QuestGameTests : Play
{
    /// <summary>Past the typed instruction, then OK.</summary>
    static void Begin(float typing = 4)
    {
        Wait(typing);
        Program.Do("click GamePlay.Ok");
    }

    /// <summary>
    /// Kills matches enemies by exact object name, so spawned copies must be asked for with the
    /// "(Clone)" suffix Unity gives instantiated objects. It calls Death on every match and returns
    /// how many matched. A test can therefore check the spawn count and finish the fight in one
    /// step.
    /// </summary>
    static int Kills(string enemy)
    {
        var enemies = Object.FindObjectsOfType(typeof(StatusC)).Cast<StatusC>().Where(s => s.name == enemy).ToList();
        enemies.ForEach(e => e.Death());
        return enemies.Count;
    }

    [Fact]
    public void FirstQuestSetsUpTheFawnFoodAndCutScene()
    {
        // Prefs are written before Quest so that they are in place when the quest starts; 75 must
        // come back as the sky cycle progress, compared to one decimal place.
        PlayerPrefs.SetFloat("CycleProgress", 75);
        Quest(0);
        GameObject fawn = Find("Fawn");
        Assert.True(fawn.activeSelf);
        Assert.False(Find("Deer").activeSelf);
        Assert.Equal(Vector3.zero, fawn.transform.position);
        Assert.Equal(fawn.transform, Find("CameraRig").GetComponent<MFreeLookCamera>().m_Target);
        Assert.Equal(fawn, Find("MiniMapCamera").GetComponent<bl_MiniMap>().m_Target);
        // The bounds are inclusive, so any pool size from 20 to 25 passes.
        Assert.InRange(Find("Pooled").transform.childCount, 20, 25);
        Assert.All(Find("Pooled").GetComponentsInChildren<bl_MiniMapItem>(), m => Assert.True(m.enabled));
        Assert.Equal(75, SkyboxCycleManager.Instance.CycleProgress, 1);
        // The cut scene, the HUD hiding and the 0.5 time scale are checked only after this short
        // wait.
        Wait(0.1f);
        Assert.True(Active("ArcherCutScene"));
        Assert.True(Active("CutSceneCam"));
        Assert.False(Active("HUD"));
        Assert.Equal(0.5f, Time.timeScale);
        NoExceptions();
    }

    [Fact]
    public void DeerQuestTakesSkinAntlerAndAimsTheArrow()
    {
        // As asserted below, Skin 2 gives the body material FawnGold, and Antler 3 shows the royal
        // antler and hides the small one.
        PlayerPrefs.SetInt("Skin", 2);
        PlayerPrefs.SetInt("Antler", 3);
        Quest(7);
        GameObject deer = Find("Deer");
        Assert.True(deer.activeSelf);
        Assert.Equal(new Vector3(7.69f, -0.2f, -90.63f), deer.transform.position);
        Assert.Equal("FawnGold", Find("DeerBody").GetComponent<SkinnedMeshRenderer>().material.name);
        Assert.True(Active("DeerAntlerRoyal"));
        Assert.False(Active("DeerAntlerSmall"));
        Assert.True(Active("DeerArrow"));
        Assert.Equal(Find("Waterfall").transform, Find("DeerArrow").GetComponent<LookAtStraight>().target);
        Assert.False(Active("MagicSkin"));
        Wait(0.1f);
        Assert.True(Active("InstructionPanel"));
        // Unlike quest 0, quest 7 ends up with no enabled minimap markers in the pool.
        Assert.Equal(0, Find("Pooled").GetComponentsInChildren<bl_MiniMapItem>().Count(m => m.enabled));
    }

    [Fact]
    public void MagicSkinOnlyFromQuestFifteenOnceUnlocked()
    {
        // Magic is unlocked for both quests, but the skin shows only on quest 14, the fifteenth
        // counted from zero.
        PlayerPrefs.SetInt("Magic", 1);
        Quest(13, "Desert");
        Assert.False(Active("MagicSkin"));
        Assert.Single(Find("Pooled").GetComponentsInChildren<StatusC>());
        Quest(14, "Desert");
        Assert.True(Active("MagicSkin"));
        Assert.Equal(Vector3.zero, Find("Deer").transform.position);
    }

    [Fact]
    public void AfterTheTutorialTheFirstQuestStartsAtThePositionPoint()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        Quest(0);
        Assert.Equal(new Vector3(5, 0, 5), Find("Fawn").transform.position);
        Assert.True(Find("TutorialItem").activeSelf);
        Assert.False(Find("Tutorial").activeSelf);
    }

    [Fact]
    public void QuestWithoutInstructionShowsTheControls()
    {
        Quest(10);
        Wait(0.1f);
        Assert.True(Active("Controls"));
        Assert.False(Active("InstructionPanel"));
        Assert.False(GamePlay.ins.IsGameStop);
    }

    [Fact]
    public void EatingAndDrinkingCompleteTheFoodQuest()
    {
        // Eating raises Hunger from 90 to 100, and it still reads 100 a second later. The level-up
        // score, between 30 and 49, is then added to the stored 100; a score of 37 would leave
        // TotalScore at 137.
        PlayerPrefs.SetInt("TotalScore", 100);
        PlayerPrefs.SetFloat("Hunger", 90);
        Quest(10);
        Wait(0.1f);
        Do("click GamePlay.EatFood");
        Assert.Equal(100, PlayerController.ins.Hunger);
        Wait(1);
        Assert.Equal(100, PlayerController.ins.Hunger);
        Assert.True(GamePlay.ins.IsComplete);
        Wait(7.5f);
        Assert.True(Active("LevelUpPanel"));
        int score = int.Parse(TextOf("LevelUpScore"));
        Assert.InRange(score, 30, 49);
        Assert.Equal(100 + score, PlayerPrefs.GetInt("TotalScore"));
        // Once the level-up panel is up, no looping audio may still be playing.
        Assert.DoesNotContain(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.isPlaying && a.loop);
    }

    [Fact]
    public void DefeatedEnemiesCompleteTheEnemyQuest()
    {
        Quest(1);
        Begin();
        Assert.True(Active("Controls"));
        // Quest 1 spawns exactly two wolves, and killing both completes it.
        Assert.Equal(2, Kills("Wolf(Clone)"));
        Wait(0.1f);
        // A pause and resume after completion must not fire the level-up a second time, so exactly
        // one "LevelUp" entry is expected.
        Do("click GamePlay.Pause", "click GamePlay.Resume");
        Wait(8.5f);
        Assert.Equal(1, Engine.Log.Count(l => l == "LevelUp"));
        Assert.True(Active("LevelUpPanel"));
        Assert.False(Active("RatePanel"));
        NoExceptions();
    }

    [Fact]
    public void DistanceQuestsCompleteFarOrNear()
    {
        // The completion threshold lies between the two moves: z 30 leaves the quest open and z 36
        // completes it. Quest 11 repeats this with the deer in the negative z direction.
        PlayerPrefs.SetFloat("PosX", 5);
        PlayerPrefs.SetFloat("PosZ", 5);
        Quest(2);
        Begin();
        Do("move Fawn 5 0 30");
        Assert.False(GamePlay.ins.IsComplete);
        Do("move Fawn 5 0 36");
        Assert.True(GamePlay.ins.IsComplete);
        Quest(11);
        Begin();
        Do("move Deer 0 0 -30");
        Assert.False(GamePlay.ins.IsComplete);
        Do("move Deer 0 0 -36");
        Assert.True(GamePlay.ins.IsComplete);
        Assert.NotNull(Find("Fireflies(Clone)"));
        Wait(7.5f);
        Assert.True(Active("ActionCam"));
        Assert.True(Active("LevelUpPanel"));
    }

    [Fact]
    public void EveryThirdQuestAsksForARating()
    {
        // Quest 3 shows the rating panel before the level-up panel. The score is already stored
        // when the rating panel appears, and LvlUpRate logs an OpenURL call. After 0.6 seconds the
        // level-up panel shows the stored total.
        Quest(3);
        Begin();
        Do("move Fawn 40 0 2");
        Assert.True(Active("ActionCam"));
        Assert.Equal("You found your friend!", TextOf("MessageText"));
        Assert.Equal(Find("BunnyFriend").transform, Find("ActionCam").GetComponent<RotateCameraAround>().ObjectLookAt);
        Wait(8.5f);
        Assert.True(Active("RatePanel"));
        Assert.False(Active("LevelUpPanel"));
        int first = PlayerPrefs.GetInt("TotalScore");
        Do("click GamePlay.LvlUpRate");
        Assert.Contains(Engine.Log, l => l.StartsWith("OpenURL"));
        Wait(0.6f);
        Assert.True(Active("LevelUpPanel"));
        Assert.InRange(PlayerPrefs.GetInt("TotalScore"), 30, 49);
        Assert.Equal(PlayerPrefs.GetInt("TotalScore").ToString(), TextOf("LevelUpScore"));
        Assert.InRange(first, 30, 49);
    }

    [Fact]
    public void PlayerDeathFailsTheLevel()
    {
        Quest(1);
        Begin();
        // 1000 damage is enough to kill the fawn outright, and the failed panel then reports a
        // score of "0".
        Find("Fawn").GetComponent<StatusC>().OnDamage(1000);
        Wait(1);
        Assert.Contains(Find("AudioPlayer").GetComponentsInChildren<AudioSource>(), s => s.clip.name == "LevelFail");
        Wait(1.5f);
        Assert.True(Active("FailedPanel"));
        Assert.Equal("0", TextOf("FailedScore"));
        Assert.True(GamePlay.ins.IsGameStop);
    }

    [Fact]
    public void HungerFallsAndFailsTheLevelOnce()
    {
        // With Hunger at 1, hunger reaches 0 and the level fails within about four seconds. Thirst
        // falls from 50 by between 0.2 and 1 in the first second. Assert.Single on the LevelFail
        // clip checks that the failure ran once.
        PlayerPrefs.SetFloat("Hunger", 1);
        PlayerPrefs.SetFloat("Thirst", 50);
        Quest(1);
        Begin();
        Wait(1);
        Assert.InRange(PlayerController.ins.Thirst, 49, 49.8f);
        Wait(3.2f);
        Assert.Equal(0, PlayerController.ins.Hunger);
        Assert.True(Active("FailedPanel"));
        Assert.Single(Find("AudioPlayer").GetComponentsInChildren<AudioSource>(), s => s.clip.name == "LevelFail");
    }

    [Fact]
    public void HungerAndThirstStayOnAQuestWithoutThem()
    {
        // Quest 10 drains no hunger, so Hunger stays at 1 after five seconds and the level does
        // not fail.
        PlayerPrefs.SetFloat("Hunger", 1);
        Quest(10);
        Wait(5);
        Assert.Equal(1, PlayerController.ins.Hunger);
        Assert.False(Active("FailedPanel"));
    }

    [Fact]
    public void PauseResumeAndHomeSavesOnlyFromPause()
    {
        Quest(1);
        Begin();
        Do("click GamePlay.Pause");
        // The pause is checked as a near-zero time scale rather than an exact value.
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(Active("PausePanel"));
        Do("click GamePlay.Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("PausePanel"));
        // Going Home straight from play saves no position. Going Home from the pause menu does
        // save it, so PosZ reads 4 afterwards.
        Do("move Fawn 3 0 4", "click GamePlay.Home");
        Assert.Equal("MainMenu", Engine.ActiveSceneName);
        Assert.False(PlayerPrefs.HasKey("PosX"));
        Quest(1);
        Begin();
        Do("move Fawn 3 0 4", "click GamePlay.Pause", "click GamePlay.Home");
        Assert.Equal(4, PlayerPrefs.GetFloat("PosZ"));
    }

    [Fact]
    public void OkShowsAnInterstitialOnTheFirstOfEveryFour()
    {
        Quest(1);
        Wait(4);
        // Eight clicks with an interstitial on the first of every four means clicks 1 and 5 show
        // one, for two log entries.
        for (int i = 0; i < 8; i++)
            Do("click GamePlay.Ok");
        Assert.Equal(2, Engine.Log.Count(l => l.StartsWith("ConsoliAds interstitial 0")));
        Assert.False(GamePlay.ins.IsGameStop);
    }

    [Fact]
    public void NextLevelRestartAndResetQuests()
    {
        // NextLevel from quest 4 stores 5 and loads the Loading scene. Quest 15 is the last, so
        // NextLevel keeps 15 and shows the completed panel. From there, Restart reloads Snow and
        // ResetQuests stores 0 and loads Loading.
        Quest(4);
        Do("click GamePlay.NextLevel");
        Assert.Equal(5, PlayerPrefs.GetInt("Quest"));
        Assert.Equal("Loading", Engine.ActiveSceneName);
        Quest(15, "Snow");
        Do("click GamePlay.NextLevel");
        Assert.Equal(15, PlayerPrefs.GetInt("Quest"));
        Assert.True(Active("CompletedPanel"));
        Do("click GamePlay.Restart");
        Assert.Equal("Snow", Engine.ActiveSceneName);
        Do("click GamePlay.ResetQuests");
        Assert.Equal(0, PlayerPrefs.GetInt("Quest"));
        Assert.Equal("Loading", Engine.ActiveSceneName);
    }

    [Fact]
    public void CageActionReopensTheQuestUntilThePlayerRunsAway()
    {
        Quest(5);
        Begin();
        // Reaching the cage cuts to the action camera. The door then opens, and the friend is
        // replaced by an ally running at speed 4.
        Do("move Fawn 0 0 52");
        Assert.True(Active("ActionCam"));
        Wait(3.6f);
        Assert.True(Find("CageDoor").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DoorOpen"));
        Assert.Null(Find("BunnyFriend"));
        Assert.True(Active("BunnyAlly"));
        Assert.Equal(4, Find("BunnyAlly").GetComponent<AIfriendC>().speed);
        Wait(2);
        Assert.True(Active("CameraRig"));
        Assert.False(Active("FawnShadow"));
        Assert.False(GamePlay.ins.IsComplete);
        // After the cage action, quest 5 completes on the greater-distance rule: reaching z 40 is
        // not enough, and z 20 completes it.
        Assert.Equal(GamePlay.Distance.greater, GamePlay.ins.quests[5]._questSetting.dist);
        Do("move Fawn 0 0 40");
        Assert.False(GamePlay.ins.IsComplete);
        Do("move Fawn 0 0 20");
        Assert.True(GamePlay.ins.IsComplete);
    }

    [Fact]
    public void SwapActionsReplaceTheCompanionsWithDummies()
    {
        Quest(4);
        Begin();
        // Each swap destroys the companion and activates its dummy; the deer swap also hides the
        // HUD.
        Do("move Fawn -40 0 2");
        Wait(0.2f);
        Assert.Null(Find("BunnyAlly"));
        Assert.True(Active("DummyRabbit"));
        Quest(9);
        Begin();
        Do("move Deer -30 0 28");
        Wait(1.2f);
        Assert.Null(Find("DeerMate"));
        Assert.True(Active("DummyDeerMate"));
        Assert.False(Active("HUD"));
    }

    [Fact]
    public void MagicActionUnlocksTheMagicSkin()
    {
        Quest(14, "Desert");
        Begin();
        // The crystal disappears as soon as the deer reaches it. About a second later, Magic is
        // stored as 1 and the magic skin and message appear.
        Do("move Deer 20 0 2");
        Assert.False(Active("Crystal"));
        Wait(1.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Magic"));
        Assert.True(Active("MagicSkin"));
        Assert.Equal("You have magic!", TextOf("MessageText"));
    }

    [Fact]
    public void ArcherCutSceneEndsInPlay()
    {
        Quest(0);
        Wait(0.1f);
        // Switching to the arrow camera lowers the time scale to 0.35. After 13 seconds normal
        // play returns with the HUD and the instruction, and the archer appears only once Ok is
        // clicked.
        Do("click CutSceneController.ArrowCam");
        Assert.True(Active("ArrowCam"));
        Assert.False(Active("CutSceneCam"));
        Assert.Equal(0.35f, Time.timeScale);
        Wait(13);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("ArcherDummy"));
        Assert.True(Active("CameraRig"));
        Assert.True(Active("HUD"));
        Assert.True(Active("InstructionPanel"));
        Wait(3);
        Do("click GamePlay.Ok");
        Assert.True(Active("Archer"));
        Assert.False(Active("InstructionPanel"));
    }

    [Fact]
    public void CutSceneManagerPlaysEachShotThenStartsPlay()
    {
        // The intro camera starts on the first shot's position and jumps to the second about two
        // seconds later. It hands over to the camera rig after the last shot.
        Quest(6);
        Wait(0.1f);
        Assert.True(Active("IntroCam"));
        Assert.Equal(Find("IntroShot1").transform.position, Find("IntroCam").transform.position);
        Wait(2.1f);
        Assert.Equal(Find("IntroShot2").transform.position, Find("IntroCam").transform.position);
        Assert.False(Active("CameraRig"));
        Wait(3);
        Assert.False(Active("IntroCam"));
        Assert.True(Active("CameraRig"));
        Assert.True(Active("Controls"));
        Assert.False(GamePlay.ins.IsGameStop);
    }

    [Fact]
    public void PreviewCutSceneOrbitsThenStartsPlay()
    {
        Quest(8);
        Wait(0.1f);
        // The camera position is sampled one second apart, so a moving orbit makes the two differ.
        Vector3 start = Find("PreviewCam").transform.position;
        Wait(1);
        Assert.NotEqual(start, Find("PreviewCam").transform.position);
        Wait(4.1f);
        Assert.False(Active("PreviewCam"));
        Assert.True(Active("InstructionPanel"));
        Assert.False(GamePlay.ins.IsGameStop);
    }

    [Fact]
    public void NextQuestResumesWhereThePlayerStoodFacingTheSameWay()
    {
        // Position, facing and hunger carry into the next quest's scene. The yaw is compared to
        // two decimals and hunger to one.
        Quest(1);
        Begin();
        Do("move Fawn 12 0 -7");
        Find("Fawn").transform.rotation = Quaternion.Euler(0, 135, 0);
        PlayerController.ins.Hunger = 60;
        Do("click GamePlay.NextLevel");
        Wait(2.2f);
        Assert.Equal("Jungle", Engine.ActiveSceneName);
        Assert.Equal(2, GamePlay._questNo);
        GameObject fawn = Find("Fawn");
        Assert.Equal(new Vector3(12, 0, -7), fawn.transform.position);
        Assert.Equal(135, fawn.transform.eulerAngles.y, 2);
        Assert.Equal(60, PlayerController.ins.Hunger, 1);
    }
}
