/*
 * Builds the older quest mode around QuestManager. The scene has a flat ground collider, a tagged
 * camera, and a player that carries attack, hit, health and quest components. QuestManager gets
 * its cameras, panels and buttons, plus five per-quest arrays of length 22. A loop fills those
 * arrays with a default two-kill goal, and Goal then overrides four entries. Targets, spawners and
 * small effect objects fill out the world. Raider, Shot and Ally add the components each role
 * needs; Shot also passes its object through Prefab.
 */
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using static Layout;

public static partial class Scenes
{
    /// <summary>The older quest mode: 22 quests with their goals, the player's attacks, spawners and targets.</summary>
    public static void GamePlayQuest()
    {
        Audio();
        // The collider is 1000 by 1 by 1000 and centered at y -0.5, so its top face lies at y 0,
        // where the objects below stand.
        BoxCollider ground = Obj("Terrain").Add<BoxCollider>();
        ground.size = new Vector3(1000, 1, 1000);
        ground.center = new Vector3(0, -0.5f, 0);
        GameObject mainCam = Obj("MainCamera", null, 0, 10, -20, tag: "MainCamera");
        mainCam.Add<Camera>();
        // The camera sits 10 up and 20 back and is tilted 15 degrees down toward the field.
        mainCam.transform.rotation = Quaternion.Euler(15, 0, 0);
        Obj("LookAtTarget", null, 0, 1, 10, tag: "LookAt");

        QuestManager qm = Obj("QuestManager").Add<QuestManager>();
        // This is a second camera also tagged MainCamera, held in OtherCam.
        qm.OtherCam = Obj("QuestCam", tag: "MainCamera");
        qm.OtherCam.Add<Camera>();

        // The player
        GameObject player = Obj("Player", tag: "Player");
        player.Add<CharacterController>();
        player.Add<Animator>();
        player.Add<AudioSource>();
        StatusC status = player.Add<StatusC>();
        // The chained assignment sets both mana and maxMana to 50, so the player starts full.
        status.maxMana = status.mana = 50;
        qm.Player = player;
        qm.rend = Skin("PlayerBody", player, "Hair", "Body");
        qm.PlayerBodyTex = new Texture[] { new Texture("BodyBrown"), new Texture("BodySpotted"), new Texture("BodySnow") };
        qm.PlayerHairTex = new Texture[] { new Texture("HairBrown"), new Texture("HairSpotted"), new Texture("HairSnow") };
        // Allies get this child's transform as their master, so the point they refer to moves with
        // the player.
        GameObject master = Obj("MasterPoint", player, tag: "Master");
        // The point is one unit up and one unit ahead in the player's local space.
        GameObject attackPoint = Obj("AttackPoint", player, 0, 1, 1);

        GameObject canvas = Obj("Canvas");
        GameObject gameBtns = Panel("GameButtons", canvas, true);
        Attack attack = player.Add<Attack>();
        attack.attackPoint = attackPoint;
        attack.AttackBtn = Obj("FireButton", gameBtns);
        attack.AttackBtn.Add<TouchButton>();
        attack.specialAttackButton = Obj("HornButton", gameBtns);
        attack.specialAttackButton.Add<TouchButton>();
        // Shot returns prefab-marked objects, and Attack stores their transforms.
        attack.attackPrefab = Shot("Fireball").transform;
        attack.specialAttackPrefab = Shot("HornWave").transform;
        attack.attackDelay = 1;
        attack.attackSnd = new AudioClip("Shoot", 0.5f);
        attack.superAttackSound = new AudioClip("Horn", 0.5f);

        HitOnpoint hit = player.Add<HitOnpoint>();
        hit.GetTarget = true;
        hit.OtherCam = Obj("HitCam", active: false);
        hit.OtherCam.Add<Camera>();
        hit.HitParticles = Prefab(Obj("HitSparks"));
        hit.AttackLeftText = Txt("AttackLeftText", gameBtns);
        hit.WatchVideoMsg = Panel("WatchVideoMessage", canvas);
        hit.atkSound = new AudioClip("Strike", 0.5f);

        HealthBar1 bar = player.Add<HealthBar1>();
        bar.NameText = Txt("PlayerName", gameBtns);
        bar._healthSlider = Obj("PlayerHealth", gameBtns).Add<Image>();

        GamePlayQuest quest = player.Add<GamePlayQuest>();
        // Ally creates each companion inactive. GameController is given the same first ally object
        // that quest.Ally holds.
        quest.Ally = new[] { Ally("Ally1", master), Ally("Ally2", master) };
        GameController controller = Obj("GameController").Add<GameController>();
        controller.Ally = quest.Ally[0];

        // The quest manager's panels and texts
        qm.MateCutScene = Obj("MateCutScene", active: false);
        qm.mapPnl = Panel("MapPanel", canvas);
        qm.InstructionPanel = Panel("InstructionPanel", canvas);
        Btn("InstructionOk", qm.InstructionPanel);
        qm.InstructionalDiscription = Txt("InstructionText", qm.InstructionPanel);
        // The typing clip sits on an AudioSource on the instruction text's own object.
        qm.InstructionalDiscription.gameObject.Add<AudioSource>().clip = new AudioClip("Type", 0.05f);
        qm.QuestPanel = Panel("QuestPanel", canvas);
        qm.QuestPanel.Add<Animator>();
        qm.QuestDiscription = Txt("QuestText", qm.QuestPanel);
        qm.SuccessPanel = Panel("SuccessPanel", canvas);
        qm.scoreOnSuccess = Txt("SuccessScore", qm.SuccessPanel);
        qm.nextLevelBtn = Btn("NextLevelButton", qm.SuccessPanel);
        qm.QuestEndPanel = Panel("QuestEndPanel", canvas);
        qm.GameEndScore = Txt("GameEndScore", qm.QuestEndPanel);
        qm.pausePanel = Panel("PausePanel", canvas);
        qm.pausePanel.Add<Animator>();
        qm.resumeBtn = Btn("ResumeButton", qm.pausePanel);
        qm.FailurePanel = Panel("FailurePanel", canvas);
        qm.scoreOnFail = Txt("FailScore", qm.FailurePanel);
        qm.GameBtns = gameBtns;
        qm.pauseBtn = Btn("PauseButton", gameBtns);
        qm.FireBallAttackBtn = Btn("FireBallButton", gameBtns);
        qm.EnergyBallAttackBtn = Btn("EnergyBallButton", gameBtns);
        qm.IceAttackBtn = Btn("IceButton", gameBtns);
        // ScorePanel and GameButtons are the only panels here created active; all the others start
        // hidden.
        qm.ScorePanel = Panel("ScorePanel", canvas, true);
        qm.ScoreToAchieve = Txt("ScoreToAchieve", qm.ScorePanel);
        qm.CurrentScore = Txt("CurrentScore", canvas);
        qm.winParticles = Obj("WinParticles", active: false);

        // 22 quests: each root holds its enemies; goals are kills, destroyed objects or score.
        int count = 22;
        qm.Quest = new GameObject[count];
        qm.QuestObjective = new string[count];
        qm.activePlayerAt = new Transform[count];
        qm.EnemyKillInLevel = new int[count];
        qm.ObjectsDestroyInLevel = new int[count];
        qm.ScoreInLevel = new int[count];
        for (int i = 0; i < count; i++)
        {
            qm.Quest[i] = Obj("Quest" + (i + 1), active: false);
            // Start points step along x. Quest 5 (i = 4) starts at (4, 0, 0).
            qm.activePlayerAt[i] = Obj("PlayerAt" + (i + 1), null, i, 0, 0).transform;
            qm.QuestObjective[i] = "Quest " + (i + 1) + ": defeat two raiders.";
            qm.EnemyKillInLevel[i] = 2;
            // Two raiders are placed per quest, at x = i - 2 and x = i + 2, 30 ahead. For i = 0
            // they stand at -2 and 2, as children of that quest's root.
            for (int e = 0; e < 2; e++)
                Raider(Obj("Raider", qm.Quest[i], i - 2 + 4 * e, 0, 30));
        }
        // Goal writes at a zero-based index, so index 1 is Quest 2. That quest then asks for 0
        // kills, 0 objects and a score of 150, while its two raiders stay in place.
        Goal(qm, 1, "Quest 2: bring down the tower.", 0, 0, 150);
        // Indices 2, 10 and 19 become goals of one destroyed object with no kills and no score.
        Goal(qm, 2, "Quest 3: wreck the truck.", 0, 1, 0);
        Goal(qm, 10, "Quest 11: topple the tower.", 0, 1, 0);
        Goal(qm, 19, "Quest 20: topple the tower.", 0, 1, 0);

        // Targets: a building and a vehicle on its waypoints
        GameObject tower = Obj("Tower", null, -15, 5, 40, tag: "Building");
        tower.Add<BoxCollider>().size = new Vector3(4, 10, 4);
        Rigidbody body = tower.Add<Rigidbody>();
        // With isKinematic set and gravity off, the physics engine does not move the tower. Its
        // Animator starts disabled.
        body.isKinematic = true;
        body.useGravity = false;
        tower.Add<Animator>().enabled = false;
        VehicleHealth towerHealth = tower.Add<VehicleHealth>();
        towerHealth.DustStorm = Obj("Dust", tower, active: false);
        // The marker is a root object 7 above the tower's center rather than a child, so its
        // position does not follow the tower's transform.
        towerHealth.PointingTarget = Obj("TowerMarker", null, -15, 12, 40);
        towerHealth.PointingTarget.Add<AudioSource>().clip = new AudioClip("Collapse", 3);

        GameObject truck = Obj("Truck", null, 0, 1, 60, tag: "Vehicle");
        truck.Add<BoxCollider>().size = new Vector3(2, 2, 4);
        truck.Add<VehicleHealth>();
        // DestroyObjectC starts disabled.
        truck.Add<DestroyObjectC>().enabled = false;
        PatrollingAiC drive = truck.Add<PatrollingAiC>();
        drive.speed = 5;
        drive.Target = Obj("TruckMarker", truck, 0, 3, 0);
        VehicleMovement route = truck.Add<VehicleMovement>();
        // The first waypoint is the truck's own starting spot at (0, 1, 60). The route then goes
        // 10 ahead and then 10 to the side.
        route.wayPoints = new[] { Obj("Waypoint1", null, 0, 1, 60).transform, Obj("Waypoint2", null, 0, 1, 70).transform, Obj("Waypoint3", null, 10, 1, 70).transform };

        // Spawners
        GameObject raiderPrefab = Prefab(Raider(Obj("Raider")));
        GameObject insect = Obj("Insect", tag: "insect");
        Obj("InsectBody", insect).Add<CapsuleCollider>().enabled = false;
        spawnEnemy spawner = Obj("EnemySpawner", null, 0, 0, 80).Add<spawnEnemy>();
        // The spawner picks from a mix of the raider and insect prefabs, with SpawnLimit 3 and
        // spawnTime 5 across two points 20 apart.
        spawner.enemy = new[] { raiderPrefab, Prefab(insect) };
        spawner.spawnPoints = new[] { Obj("SpawnPoint1", null, -10, 0, 80).transform, Obj("SpawnPoint2", null, 10, 0, 80).transform };
        spawner.SpawnLimit = 3;
        spawner.spawnTime = 5;
        EnemySpawnerScript waves = Obj("WaveSpawner").Add<EnemySpawnerScript>();
        // enemyToSpawn is not created here, so the component must already hold element 0.
        waves.enemyToSpawn[0].Enemies = new[] { raiderPrefab };
        waves.enemyToSpawn[0].Radius = 80;
        ActiveEnemyAfterTime ambush = Obj("Ambush").Add<ActiveEnemyAfterTime>();
        ambush.Activetime = 4;
        ambush.Enemy = new GameObject[3];
        // Three ambushers stand 3 apart starting at x 40. Each is switched off only after Raider
        // has added its components, and Activetime is 4.
        for (int i = 0; i < 3; i++)
        {
            ambush.Enemy[i] = Raider(Obj("Ambusher" + (i + 1), null, 40 + 3 * i, 0, 40));
            ambush.Enemy[i].SetActive(false);
        }

        // Effects
        GameObject crate = Obj("Crate", null, 3, 0.5f, 0, tag: "Props");
        crate.Add<BoxCollider>();
        crate.Add<Rigidbody>().isKinematic = true;
        PropsDestroyer props = crate.Add<PropsDestroyer>();
        props.Gain = 10;
        // The popup is passed through Prefab first, and DamagePopupC is then added to the object
        // Prefab returns.
        props.popUp = Prefab(Obj("Popup"));
        props.popUp.Add<DamagePopupC>();
        burnObjects torch = Obj("Torch", null, -10, 0.5f, -10).Add<burnObjects>();
        torch.gameObject.Add<SphereCollider>().isTrigger = true;
        torch.firePrefab = Prefab(Obj("Fire"));
        // The haystack is half a unit from the torch and tagged CanBurn. Both have trigger
        // colliders.
        Obj("Haystack", null, -10, 0.5f, -10.5f, tag: "CanBurn").Add<BoxCollider>().isTrigger = true;
        // The bullet's trigger collider stands 3 units from a plain cube with a solid collider.
        Obj("Bullet", null, 20, 1, -10).Add<Bullet>().gameObject.Add<BoxCollider>().isTrigger = true;
        Obj("Cube", null, 20, 1, -7).Add<BoxCollider>();
        Obj("Smoke", null, 0, 3, 5).Add<TimeToLive>().LifeTime = 3;
        Obj("Flash", null, 0, 3, 5).Add<DisableAfterTime>();
        // The sfx value names a sound that Audio registers on the AudioPlayer.
        Obj("Boom", null, 0, 3, 5).Add<PlaySFXOnStart>().sfx = "Explosion";
        questOpenClose tray = Obj("QuestTray", canvas).Add<questOpenClose>();
        tray.gameObject.Add<Animator>();
        // Sprites are in order: open at index 0, closed at index 1.
        tray.questTray = new[] { new Sprite("TrayOpen"), new Sprite("TrayClosed") };
        tray.openCloseBtn = Btn("TrayButton", canvas);
        Obj("Rex", null, 50, 0, 50).Add<Animator>().gameObject.Add<playAnimation>();
        Obj("ArrowSign").Add<Arrow>();
        Obj("Findable").Add<Findable>();
        InAppPlyersData players = Obj("PlayersData").Add<InAppPlyersData>();
        // Slot 0 reuses QuestManager's renderer and texture arrays, so both components hold the
        // same objects. The prices 0, 1000 and 3000 match the menu's texture shop.
        players.playerData[0].PlayerBody = qm.rend;
        players.playerData[0].playerTexture = qm.PlayerBodyTex;
        players.playerData[0].playerHairTexture = qm.PlayerHairTex;
        players.playerData[0].prices = new[] { 0, 1000, 3000 };
        PlayerQuestDataC questData = Obj("QuestData").Add<PlayerQuestDataC>();
        // MyQuest is not created here, so element 0 must already exist on the component.
        questData.MyQuest[0].SpawnTime = 5;
        questData.MyQuest[0].StopSpawing = 3;
    }

    /// <summary>
    /// All three goal counts are set together, so any count passed as 0 replaces the loop's default
    /// of 2 kills instead of keeping it.
    /// </summary>
    static void Goal(QuestManager qm, int index, string objective, int kills, int objects, int score)
    {
        qm.QuestObjective[index] = objective;
        qm.EnemyKillInLevel[index] = kills;
        qm.ObjectsDestroyInLevel[index] = objects;
        qm.ScoreInLevel[index] = score;
    }

    static GameObject Raider(GameObject raider)
    {
        raider.tag = "Enemy";
        // Health and maxHealth are both 10. GetComponent on the next line finds the StatusC just
        // added.
        raider.Add<StatusC>().maxHealth = 10;
        raider.GetComponent<StatusC>().health = 10;
        raider.Add<CapsuleCollider>();
        // The marker is a child 3 above the raider, so it moves with it.
        raider.Add<PatrollingAiC>().Target = Obj("RaiderMarker", raider, 0, 3, 0);
        return raider;
    }

    static GameObject Shot(string name)
    {
        GameObject shot = Obj(name);
        // The shot gets a trigger box and a BulletStatusC before Prefab marks it.
        shot.Add<BoxCollider>().isTrigger = true;
        shot.Add<BulletStatusC>();
        return Prefab(shot);
    }

    static GameObject Ally(string name, GameObject master)
    {
        // Allies start inactive, and their health image is a child object named after them.
        GameObject ally = Obj(name, active: false);
        ally.Add<StatusC>();
        ally.Add<AIfriendC>().master = master.transform;
        HealthBar1 bar = ally.Add<HealthBar1>();
        bar._healthSlider = Obj(name + "Health", ally).Add<Image>();
        return ally;
    }
}
