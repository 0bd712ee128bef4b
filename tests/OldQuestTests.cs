/*
 * Plays the older level-based quest mode chosen in LevelSelection, checking objectives, scoring,
 * failure, pausing, allies, props, vehicles and attacks. Start is used when a test needs gameplay
 * past the typed objective. KillRaiders completes kill objectives at once by calling Death on
 * every raider. Timings are asserted against accumulated Wait calls, and saved progress is read
 * back from PlayerPrefs.
 */
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OldQuestTests : Play
{
    /// <summary>Past the typed objective, then OK.</summary>
    static QuestManager Start(int level)
    {
        QuestManager qm = Level(level);
        Wait(2);
        Do("click QuestManager.StartGame");
        return qm;
    }

    /// <summary>
    /// Kills every StatusC under the current quest's object, which is how kill counts reach
    /// enemyDead.
    /// </summary>
    static void KillRaiders(QuestManager qm)
    {
        foreach (StatusC raider in qm.Quest[qm.currentQuest].GetComponentsInChildren<StatusC>())
            raider.Death();
    }

    [Fact]
    public void LevelSelectionStoresTheLevelAndLoadsItsQuest()
    {
        QuestManager qm = Level(3);
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("GamePlayQuest", Engine.ActiveSceneName);
        // Levels are numbered from 1 and quests from 0, so level 3 selects quest index 2.
        Assert.Equal(2, qm.currentQuest);
        Assert.Equal(Find("PlayerAt3").transform.position, Find("Player").transform.position);
        Do("click QuestManager.NextQuest");
        Assert.Equal("LevelSelection", Engine.ActiveSceneName);
    }

    [Fact]
    public void LoadQuestTypesTheObjectiveAndSeedsHealthOnce()
    {
        PlayerPrefs.SetInt("Started", 1);
        PlayerPrefs.SetInt("setTexture", 1);
        QuestManager qm = Level(1);
        Assert.False(One<PropsDestroyer>().enabled);
        Assert.Equal("BodySpotted", qm.rend.materials[1].mainTexture.name);
        Assert.Equal("HairSpotted", qm.rend.materials[0].mainTexture.name);
        Assert.Equal(100, PlayerPrefs.GetInt("HP"));
        Assert.Equal(50, PlayerPrefs.GetInt("MP"));
        Assert.True(Active("QuestCam"));
        // The objective text is typed out: it is partial with the OK button hidden at 0.5 s, and
        // complete with OK shown at 2 s.
        Wait(0.5f);
        Assert.False(Active("InstructionOk"));
        Assert.StartsWith("Quest 1", TextOf("InstructionText"));
        Wait(1.5f);
        Assert.Equal("Quest 1: defeat two raiders.", TextOf("InstructionText"));
        Assert.True(Active("InstructionOk"));
        // Reloading with HP already saved keeps 130 instead of reseeding 100.
        PlayerPrefs.SetInt("HP", 130);
        Level(1);
        Assert.Equal(130, Find("Player").GetComponent<StatusC>().health);
    }

    [Fact]
    public void MateCutSceneRunsSixSecondsOnQuestFive()
    {
        Level(5);
        Assert.True(Active("MateCutScene"));
        Assert.False(Active("InstructionPanel"));
        Wait(6.1f);
        Assert.Null(Find("MateCutScene"));
        Assert.True(Active("InstructionPanel"));
    }

    [Fact]
    public void StartGameShowsTheQuestAndItsAttackButtons()
    {
        Start(1);
        Assert.True(Active("Quest1"));
        Assert.True(Active("MainCamera"));
        Assert.False(Active("QuestCam"));
        Assert.Equal("Quest 1: defeat two raiders.", TextOf("QuestText"));
        Assert.False(Active("FireBallButton"));
        Assert.False(Active("ScorePanel"));
        // Calling Start again reloads level 4, then 11, then 2 in the same test. Only level 4 and
        // later show FireBall, only 11 shows EnergyBall, and level 2 adds a score target of 150.
        Start(4);
        Assert.True(Active("FireBallButton"));
        Assert.False(Active("EnergyBallButton"));
        Start(11);
        Assert.True(Active("EnergyBallButton"));
        Start(2);
        Assert.True(Active("ScorePanel"));
        Wait(0.1f);
        Assert.Equal("0 / 150", TextOf("ScoreToAchieve"));
    }

    [Fact]
    public void KillsCompleteTheQuestWithItsBonus()
    {
        PlayerPrefs.SetInt("Score", 1000);
        QuestManager qm = Start(1);
        KillRaiders(qm);
        Wait(0.1f);
        Assert.Equal(2, qm.enemyDead);
        Assert.True(Find("Player").GetComponent<StatusC>().immortal);
        Wait(4);
        Assert.True(Active("SuccessPanel"));
        Assert.False(Active("Quest1"));
        // Completion rewards HP 110, MP 55 and a score bonus taking 1000 into 1100–1299, which is
        // also shown on the success panel.
        Assert.Equal(110, PlayerPrefs.GetInt("HP"));
        Assert.Equal(55, PlayerPrefs.GetInt("MP"));
        Assert.InRange(PlayerPrefs.GetInt("Score"), 1100, 1299);
        Assert.Equal(PlayerPrefs.GetInt("Score").ToString(), TextOf("SuccessScore"));
        Assert.False(qm.nextLevelBtn.interactable);
        // The next-level button turns interactable about 2 s after the panel appears, while time
        // stays stopped at timeScale 0.
        Wait(2.1f);
        Assert.True(qm.nextLevelBtn.interactable);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void LastQuestShowsTheEndPanel()
    {
        QuestManager qm = Start(22);
        KillRaiders(qm);
        Wait(4.2f);
        Assert.True(Active("QuestEndPanel"));
        Assert.False(Active("SuccessPanel"));
        Assert.Equal("1000", TextOf("GameEndScore"));
    }

    [Fact]
    public void PlayerDeathFailsTheQuestAndStopsTime()
    {
        QuestManager qm = Start(1);
        Find("Player").GetComponent<StatusC>().OnDamage(500);
        Assert.True(qm.Failed);
        Assert.False(Active("GameButtons"));
        // After death, killing the raiders must not bring success; only the failure panel appears.
        KillRaiders(qm);
        Wait(2.6f);
        Assert.True(Active("FailurePanel"));
        Assert.False(Active("SuccessPanel"));
        Wait(1.5f);
        Assert.Equal(0, Time.timeScale);
        Do("click QuestManager.RetryQuest");
        Assert.Equal("GamePlayQuest", Engine.ActiveSceneName);
        Assert.Equal(1, Time.timeScale);
        qm = Start(1);
        // The second round clears mapPnl to check that failure still shows the panel without a map
        // panel.
        qm.mapPnl = null;
        Find("Player").GetComponent<StatusC>().OnDamage(500);
        Wait(2.6f);
        Assert.True(Active("FailurePanel"));
    }

    [Fact]
    public void PauseResumeAndTheOtherButtons()
    {
        QuestManager qm = Start(1);
        Do("click QuestManager.Pause");
        Assert.True(Active("PausePanel"));
        Assert.False(qm.resumeBtn.interactable);
        Wait(1.6f);
        Assert.True(qm.resumeBtn.interactable);
        Assert.Equal(0, Time.timeScale);
        Do("click QuestManager.Resume");
        Wait(1.6f);
        Assert.False(Active("PausePanel"));
        Assert.True(Active("GameButtons"));
        Do("click QuestManager.QuestPnlController");
        Assert.True(Find("QuestPanel").GetComponent<Animator>().GetBool("Open"));
        PlayerPrefs.SetInt("Score", 5);
        qm.currentScore = 20;
        // saveData adds the run's score to the saved one, 5 + 20 = 25, and stores currentQuest 0.
        Do("click QuestManager.saveData");
        Assert.Equal(25, PlayerPrefs.GetInt("Score"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentQuest"));
        Do("click QuestManager.GotoHome");
        Assert.Equal("MainMenu", Engine.ActiveSceneName);
    }

    [Fact]
    public void AlliesJoinBehindTheirMasterOneByOne()
    {
        Level(4);
        Wait(0.05f);
        Vector3 master = Find("MasterPoint").transform.position;
        Assert.True(Active("Ally1"));
        Assert.False(Active("Ally2"));
        // Ally1 appears within 0.5 of 5 units behind MasterPoint on z, and Ally2 joins 2 s later.
        // Level 3 has no Ally1.
        Assert.True(Vector3.Distance(Find("Ally1").transform.position, master - new Vector3(0, 0, 5)) < 0.5f);
        Wait(2);
        Assert.True(Active("Ally2"));
        Level(3);
        Wait(3);
        Assert.False(Active("Ally1"));
    }

    [Fact]
    public void WalkingIntoAPropThrowsIt()
    {
        Start(1);
        Do("move Player 2.5 0 0");
        Rigidbody crate = Find("Crate").GetComponent<Rigidbody>();
        Assert.False(crate.isKinematic);
        Assert.True(crate.useGravity);
        Wait(0.3f);
        Assert.True(Find("Crate").transform.position.x > 4);
    }

    [Fact]
    public void FallenTowerScoresAndCountsOnItsQuest()
    {
        QuestManager qm = Start(11);
        GameObject tower = Find("Tower");
        // On quest 11 a fallen tower drops physics and its collider, adds 150 score and counts one
        // destroyed object. Its marker goes after 5 s and the tower after 7 s.
        tower.GetComponent<VehicleHealth>().Health = 0;
        Wait(0.1f);
        Assert.False(tower.GetComponent<Rigidbody>().isKinematic);
        Assert.False(tower.GetComponent<BoxCollider>().enabled);
        Assert.True(Active("Dust"));
        Assert.True(tower.GetComponent<Animator>().enabled);
        Assert.Equal(150, qm.currentScore);
        Assert.Equal(1, qm.objectDestroyed);
        Assert.True(Find("TowerMarker").GetComponent<AudioSource>().isPlaying);
        Wait(5);
        Assert.Null(Find("TowerMarker"));
        Wait(2);
        Assert.Null(Find("Tower"));
        qm = Start(2);
        // On quest 2 the tower still scores, but the destroyed count stays 0, so only this quest's
        // target counts.
        Find("Tower").GetComponent<VehicleHealth>().Health = -5;
        Wait(0.1f);
        Assert.Equal(0, qm.objectDestroyed);
        Assert.Equal(150, qm.currentScore);
        Wait(4.5f);
        Assert.True(Active("SuccessPanel"));
    }

    [Fact]
    public void WreckedTruckScoresAndCounts()
    {
        QuestManager qm = Start(3);
        Find("Truck").GetComponent<VehicleHealth>().Health = 0;
        Wait(0.1f);
        Assert.False(Find("Truck").GetComponent<PatrollingAiC>().enabled);
        Assert.True(Find("Truck").GetComponent<DestroyObjectC>().enabled);
        // The truck's wreck stops patrolling, adds 50 and counts one; the truck is destroyed
        // within 1.5 s.
        Assert.Equal(50, qm.currentScore);
        Assert.Equal(1, qm.objectDestroyed);
        Wait(1.5f);
        Assert.Null(Find("Truck"));
    }

    [Fact]
    public void FireAndHornShareOneCooldown()
    {
        Start(1);
        // Fire spawns one bullet and disables the fire button. G inside the shared cooldown spawns
        // nothing more.
        Do("move Player -15 0 30", "button Fire1");
        Assert.Single(Object.FindObjectsOfType(typeof(BulletStatusC)));
        Assert.False(Find("FireButton").GetComponent<TouchButton>().pressBinding.enabled);
        Do("key G");
        Assert.Single(Object.FindObjectsOfType(typeof(BulletStatusC)));
        Wait(0.5f);
        // The bullet lowers the tower to 93 health. After 1.1 s both buttons work again, so G then
        // makes a HornWave and disables the horn button.
        Assert.Equal(93, Find("Tower").GetComponent<VehicleHealth>().Health);
        Wait(0.6f);
        Assert.True(Find("FireButton").GetComponent<TouchButton>().pressBinding.enabled);
        Do("key G");
        Assert.NotNull(Find("HornWave(Clone)"));
        Assert.True(Find("Player").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attack Horns"));
        Assert.False(Find("HornButton").GetComponent<TouchButton>().pressBinding.enabled);
    }

    [Fact]
    public void ArmedTapOnAnEnemyDashesAndKillsIt()
    {
        PlayerPrefs.SetInt("Atk", 3);
        QuestManager qm = Start(1);
        GameObject raider = qm.Quest[0].transform.GetChild(0).gameObject;
        Vector3 screen = Camera.main.WorldToScreenPoint(raider.transform.position);
        // Invariant culture keeps a decimal point in the touch coordinates whatever the locale.
        Do("touch " + screen.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + screen.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal(2, PlayerPrefs.GetInt("Atk"));
        Assert.Equal("2", TextOf("AttackLeftText"));
        Assert.False(Active("GameButtons"));
        Wait(0.2f);
        // The dash spends one Atk (3 → 2) and hides the buttons, then runs at half speed through
        // HitCam. The kill lands by 2.3 s, and normal speed returns by 5.8 s.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(Active("HitCam"));
        Assert.True(Vector3.Distance(Find("Player").transform.position, raider.transform.position) < 20);
        Wait(2.1f);
        Assert.Equal(1, qm.enemyDead);
        Assert.NotNull(Find("HitSparks(Clone)"));
        Wait(3.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("HitCam"));
        Assert.True(Active("GameButtons"));
        // A touch at this height away from the raider spends no attack.
        Do("touch " + screen.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 300");
        Assert.Equal(2, PlayerPrefs.GetInt("Atk"));
    }

    [Fact]
    public void SpawnerStopsAtItsLimitAndArmsInsectsOnLateQuests()
    {
        QuestManager qm = Level(21);
        spawnEnemy spawner = One<spawnEnemy>();
        // Only the second prefab is spawned. None appear by 4.9 s, three by 15.9 s, and the limit
        // of three holds 10 s later.
        spawner.enemy = new[] { spawner.enemy[1] };
        Wait(4.9f);
        Assert.Equal(0, spawner.transform.childCount);
        Wait(11);
        Assert.Equal(3, spawner.transform.childCount);
        Assert.All(spawner.GetComponentsInChildren<CapsuleCollider>(), c => Assert.True(c.enabled));
        Wait(10);
        Assert.Equal(3, spawner.transform.childCount);
        // On level 21 the spawned colliders are enabled, while on level 20 the first one is still
        // disabled at 5.1 s.
        Level(20);
        spawner = One<spawnEnemy>();
        spawner.enemy = new[] { spawner.enemy[1] };
        Wait(5.1f);
        Assert.False(spawner.GetComponentInChildren<CapsuleCollider>().enabled);
    }

    [Fact]
    public void WavesLandOnTheGroundBesideThePlayer()
    {
        Level(1);
        Wait(10.1f);
        // Raiders with no parent are the wave spawns, as opposed to quest children. Five must
        // exist after 10.1 s, each 50–80 units from the player on x and z and on the ground.
        var waves = Object.FindObjectsOfType(typeof(PatrollingAiC)).Cast<Component>().Where(c => c.name == "Raider(Clone)" && c.transform.parent == null).ToList();
        Assert.Equal(5, waves.Count);
        Vector3 player = Find("Player").transform.position;
        Assert.All(waves, w =>
        {
            Assert.InRange(w.transform.position.x - player.x, 50, 80);
            Assert.InRange(w.transform.position.z - player.z, 50, 80);
            Assert.Equal(0, w.transform.position.y, 2);
        });
    }

    [Fact]
    public void AmbushersWakeOneByOne()
    {
        Level(1);
        Wait(4.1f);
        Assert.True(Active("Ambusher1"));
        Assert.False(Active("Ambusher2"));
        Wait(8);
        Assert.True(Active("Ambusher3"));
    }

    [Fact]
    public void TruckFacesEachNextWaypoint()
    {
        Level(1);
        // The truck starts on Waypoint1 and faces about 90 degrees by 2.2 s. By 4.4 s the log
        // holds "function" exactly twice.
        Assert.Equal(Find("Waypoint1").transform.position, Find("Truck").transform.position);
        Wait(2.2f);
        Assert.InRange(Find("Truck").transform.eulerAngles.y, 88, 92);
        Wait(2.2f);
        Assert.Equal(2, Engine.Log.Count(l => l == "function"));
    }
}
