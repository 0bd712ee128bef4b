/*
 * Builds the single layout shared by Jungle, Desert and Snow around a GamePlay component. It
 * creates two players, companions, cameras and a minimap, plus HUD panels whose visibility is
 * wired to GamePlay's events. It also sets up spawn points and prefabs, an ActionControl, and
 * sixteen quests. Quests builds the list through Quest, EnemyQuest and Distance; each makes an
 * inactive item object for its quest, and three quests get cut-scene roots. The method ends with
 * props and objects for the flat-mesh components.
 */
using Borodar.FarlandSkies.LowPoly;
using MalbersAnimations;
using MalbersAnimations.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VacuumShaders.FlatMeshGenerator;
using static Layout;

public static partial class Scenes
{
    /// <summary>Jungle, Desert and Snow share one layout; the saved "Quest" picks what plays.</summary>
    public static void QuestWorld()
    {
        // Audio(false) leaves out the shared BGM. A looping Theme source is started here instead,
        // while the scene is being laid out.
        Audio(false);
        AudioSource music = Obj("Music").Add<AudioSource>();
        music.clip = new AudioClip("Theme", 120);
        music.loop = true;
        music.Play();
        BoxCollider ground = Obj("Terrain").Add<BoxCollider>();
        ground.size = new Vector3(1000, 1, 1000);
        ground.center = new Vector3(0, -0.5f, 0);
        // Only the Jungle gets the sky cycle manager; Desert and Snow use the same layout without
        // it.
        if (Engine.ActiveSceneName == "Jungle")
            Obj("Sky").Add<SkyboxCycleManager>();

        GamePlay game = Obj("GamePlay").Add<GamePlay>();

        // Players: the fawn for quests 0-5, the deer after.
        game.players = new[] { Player("Fawn", game, out game.FawnSkinMesh), Player("Deer", game, out game.DeerSkinMesh) };
        // The magic skin is a child of the deer and starts hidden.
        game.DeerMagicSkin = Skin("MagicSkin", game.players[1], "MagicBase");
        game.DeerMagicSkin.gameObject.SetActive(false);
        game.playerMats = new[] { new Material("FawnBrown"), new Material("FawnWhite"), new Material("FawnGold") };
        game.magicMats = new[] { new Material("MagicBlue"), new Material("MagicPurple") };

        game.bunnyFrnd = Obj("BunnyFriend", active: false);
        game.bunnyAlly = Obj("BunnyAlly", active: false);
        // The bunny ally's master is the fawn, and the deer mate's master is the deer.
        game.bunnyAlly.Add<AIfriendC>().master = game.players[0].transform;
        game.deerGf = Obj("DeerGirlfriend", active: false);
        game.deerGfMate = Obj("DeerMate", active: false);
        game.deerGfMate.Add<AIfriendC>().master = game.players[1].transform;

        // Cameras and the minimap follow the player.
        game.mainCam = Obj("CameraRig", null, 0, 2, -6);
        game.mainCam.Add<MFreeLookCamera>();
        GameObject cam = Obj("MainCamera", game.mainCam, 0, 0, -4, tag: "MainCamera");
        cam.Add<Camera>();
        cam.Add<CameraShake>().shakeDuration = 0.5f;
        game.map = Obj("MiniMap");
        Obj("MiniMapCamera", game.map, 0, 50, 0).Add<bl_MiniMap>();
        Obj("MiniMapCanvas", game.map).Add<Canvas>();

        // UI
        GameObject canvas = Obj("Canvas");
        // HUD is the only panel created active; Controls and the rest start hidden.
        game.pnlMain = Panel("HUD", canvas, true);
        game.Controls = Panel("Controls", canvas);
        game.pnlIns = Panel("InstructionPanel", canvas);
        game.txt_Ins = Txt("InstructionText", game.pnlIns);
        // The OK button is created inactive, inside an already hidden panel.
        game.btnOK = Btn("OkButton", game.pnlIns, false).gameObject;
        game.pnlLevelUp = Panel("LevelUpPanel", canvas);
        game.txt_LvlUp = Txt("LevelUpScore", game.pnlLevelUp);
        game.txt_total = Txt("TotalScore", game.pnlLevelUp);
        game.pnlFailed = Panel("FailedPanel", canvas);
        game.txt_LvlFail = Txt("FailedScore", game.pnlFailed);
        game.pnlPause = Panel("PausePanel", canvas);
        game.pnlLvlUpRate = Panel("RatePanel", canvas);
        game.pnlMsg = Panel("MessagePanel", canvas);
        game.txt_Msg = Txt("MessageText", game.pnlMsg);
        GameObject completed = Panel("CompletedPanel", canvas);
        game.txt_cmplt = Txt("CompletedText", completed, "All quests completed");

        // What the inspector wires to the events.
        Wire(game.EventGameStart, Off(game.pnlIns), Off(game.btnOK), On(game.Controls));
        Wire(game.EventGamePause, On(game.pnlPause));
        Wire(game.EventGameResume, Off(game.pnlPause));
        Wire(game.EventGameOver, On(game.pnlFailed), Off(game.pnlMain), Off(game.Controls));
        Wire(game.EventLevelUp, On(game.pnlLevelUp), Off(game.pnlMain), Off(game.Controls));
        Wire(game.EventHideGUI, Off(game.pnlMain), Off(game.Controls));
        Wire(game.EventShowGUI, On(game.pnlMain), On(game.Controls));
        Wire(game.EventCompleted, On(completed));

        // Spawning
        game.Pooled = Obj("Pooled");
        game.foodPos = Obj("FoodPoints").transform;
        for (int i = 0; i < 25; i++)
            Obj("FoodPoint" + i, game.foodPos.gameObject, 10 + 4 * (i % 5), 0, 10 + 4 * (i / 5));
        game.enemyPos = Obj("EnemyPoints").transform;
        for (int i = 0; i < 4; i++)
            Obj("EnemyPoint" + i, game.enemyPos.gameObject, -20 - 5 * i, 0, 20);
        game.foodZones = new[] { Food("Berry"), Food("Mushroom") };
        game.enemies = new[] { Enemy("Wolf") };
        game.Particles = new[] { Prefab(Obj("Sparkles")), Prefab(Obj("Fireflies")), Prefab(Obj("MagicBurst")) };

        game.playerParticlPos = Obj("ParticlePoint", null, 0, 1, 0).transform;
        game.startPos = Obj("StartPoint").transform;
        Obj("SavedPoint", null, 5, 0, 5, tag: "Position");
        game.waterZone = Obj("WaterZone", null, -10, 0, 0);
        game.Tutorial = Obj("Tutorial", active: false);

        // Quest actions
        ActionControl action = Obj("ActionControl").Add<ActionControl>();
        game.ActionGameObject = action.gameObject;
        action.actionCam = Obj("ActionCam", active: false);
        action.actionCam.Add<Camera>();
        action.actionCam.Add<RotateCameraAround>().speed = 20;
        action.dummyRabbit = Obj("DummyRabbit", active: false);
        action.dummyDeerMate = Obj("DummyDeerMate", active: false);
        action.cage = Obj("Cage", null, 0, 0, 60);
        Obj("CageDoor", action.cage).Add<Animator>();
        action.mateCage = Obj("MateCage", null, 60, 0, 60);
        Obj("MateCageDoor", action.mateCage).Add<Animator>();

        // Quests reads game.players, so it must run after the players are assigned.
        game.quests = Quests(game, action);

        // Props and flat meshes
        Props("Log", 15, 0, -15);
        GameObject rock = Obj("Rock", null, -30, 0, 26);
        // The rock uses the unit cube mesh with a 2 by 4 by 2 collider and a kinematic Rigidbody.
        rock.Add<MeshFilter>().sharedMesh = Cube("RockMesh");
        rock.Add<MeshRenderer>().sharedMaterial = new Material("RockGrey") { color = new Color(0.5f, 0.5f, 0.5f) };
        rock.Add<BoxCollider>().size = new Vector3(2, 4, 2);
        rock.Add<Rigidbody>().isKinematic = true;
        Runtime_FlatMesh flatRock = rock.Add<Runtime_FlatMesh>();
        flatRock.vertexColorMaterial = new Material("VertexColor");
        Terrain patch = Obj("TerrainPatch", null, 100, 0, 100).Add<Terrain>();
        // A 3 by 3 height grid matches heightmapResolution 3. The center value 0.5 is the highest
        // point.
        patch.terrainData = new TerrainData { heightmapResolution = 3, heights = new float[,] { { 0, 0.1f, 0 }, { 0.2f, 0.5f, 0.1f }, { 0, 0.3f, 0 } } };
        Runtime_FlatTerrain flatTerrain = Obj("FlatTerrain", null, 100, 0, 100).Add<Runtime_FlatTerrain>();
        flatTerrain.targetTerrain = patch;
        // All three flat-mesh components share the same VertexColor material object as the rock.
        flatTerrain.vertexColorMaterial = flatRock.vertexColorMaterial;
        GameObject boulders = Obj("Boulders", null, 120, 0, 0);
        for (int i = 0; i < 3; i++)
        {
            // Three boulders stand 3 apart along x under one parent, and that parent's transform
            // is the combiner's collection.
            GameObject b = Obj("Boulder" + i, boulders, 3 * i, 0, 0);
            b.Add<MeshFilter>().sharedMesh = Cube("BoulderMesh" + i);
            b.Add<MeshRenderer>().sharedMaterial = new Material("Sand") { color = new Color(0.9f, 0.8f, 0.5f) };
        }
        Runtime_MeshCombine combine = boulders.Add<Runtime_MeshCombine>();
        combine.meshfilterCollection = boulders.transform;
        combine.vertexColorMaterial = flatRock.vertexColorMaterial;
    }

    static GameObject Player(string name, GamePlay game, out SkinnedMeshRenderer body)
    {
        // Each player starts inactive and tagged Player. The pointing arrow floats 2.5 above it
        // and starts hidden.
        GameObject player = Obj(name, active: false, tag: "Player");
        player.Add<CharacterController>();
        player.Add<StatusC>();
        PlayerController controller = player.Add<PlayerController>();
        controller.pointingArrow = Obj(name + "Arrow", player, 0, 2.5f, 0, active: false);
        controller.pointingArrow.Add<LookAtStraight>();
        Obj(name + "Shadow", player).Add<SimpleBlobShadow>();
        // The default material is named after the player, for example FawnDefault. body is
        // assigned here, before the mesh set below uses it.
        body = Skin(name + "Body", player, name + "Default");
        ActiveMeshes meshes = player.Add<ActiveMeshes>();
        // Only the small antler is active, the same layout as the menu's shop model.
        meshes.Meshes = new[]
        {
            new ActiveMeshes.MeshSet { Name = "Body", meshes = new[] { body.gameObject } },
            new ActiveMeshes.MeshSet { Name = "Antlers", meshes = new[] { Obj(name + "AntlerSmall", player), Obj(name + "AntlerBranched", player, active: false), Obj(name + "AntlerRoyal", player, active: false) } }
        };
        return player;
    }

    static GameObject Food(string name)
    {
        GameObject food = Obj(name);
        food.Add<BoxCollider>().isTrigger = true;
        food.Add<Animation>();
        food.Add<FoodScript>();
        // The minimap item starts disabled, and the food object is then marked as a prefab.
        food.Add<bl_MiniMapItem>().enabled = false;
        return Prefab(food);
    }

    static GameObject Enemy(string name)
    {
        GameObject enemy = Obj(name, tag: "Enemy");
        // Health and maxHealth are both 20. GetComponent on the next line finds the StatusC just
        // added.
        enemy.Add<StatusC>().maxHealth = 20;
        enemy.GetComponent<StatusC>().health = 20;
        enemy.Add<CharacterController>();
        enemy.Add<Animation>();
        MyPatrollingAIScript ai = enemy.Add<MyPatrollingAIScript>();
        ai.idleAnimation = new AnimationClip("Idle");
        ai.movingAnimation = new AnimationClip("Walk");
        return Prefab(enemy);
    }

    static void Props(string name, float x, float y, float z)
    {
        GameObject prop = Obj(name, null, x, y, z);
        prop.Add<BoxCollider>();
        prop.Add<Rigidbody>().isKinematic = true;
        PropsDestroyer props = prop.Add<PropsDestroyer>();
        props.Gain = 20;
        // Each prop gets its own popup object with DamagePopupC, which is passed through Prefab
        // after the component is added.
        props.popUp = Obj("Popup");
        props.popUp.Add<DamagePopupC>();
        Prefab(props.popUp);
    }

    static GamePlay.Quest Quest(string name, GamePlay.QuestType type, string instruction)
    {
        // Every quest starts with an empty action message and its own QuestSetting, so callers can
        // set fields on it right away.
        GamePlay.Quest q = new GamePlay.Quest { name = name, _questType = type, instruction = instruction, actionMessage = "", _questSetting = new GamePlay.QuestSetting() };
        q.item = Obj(name + "Item", active: false);
        return q;
    }

    /// <summary>An enemy quest that spawns exactly as many enemies as it asks to defeat.</summary>
    static GamePlay.Quest EnemyQuest(string name, int count, string instruction)
    {
        GamePlay.Quest q = Quest(name, GamePlay.QuestType.Enemy, instruction);
        q.hasEnemies = true;
        q.totalEnemies = count;
        // The range start is the count and the end is count + 1; the two wolves give a start of 2
        // and an end of 3.
        q._questSetting.EnemyRangeStart = count;
        q._questSetting.EnemyRangeEnd = count + 1;
        return q;
    }

    static GamePlay.Quest Distance(string name, GamePlay.Distance dist, float distance, GameObject from, string instruction, int action = -1)
    {
        GamePlay.Quest q = Quest(name, GamePlay.QuestType.Distance, instruction);
        q._questSetting.dist = dist;
        q._questSetting.distance = distance;
        q._questSetting.distanceFrom = from;
        // Only whether an action was given is kept. The default of -1 leaves hasAction false.
        q.hasAction = action >= 0;
        // The camera spot is 8 to the side and 8 behind the target at height 4. For the Meadow at
        // (40, 0, 0), it is (48, 4, -8).
        q.otherCamPos = Obj(name + "CamPos", null, from.transform.position.x + 8, 4, from.transform.position.z - 8).transform;
        return q;
    }

    static GamePlay.Quest[] Quests(GamePlay game, ActionControl action)
    {
        // Every one of the 16 slots is filled below, and the loop at the end reads each of them.
        GamePlay.Quest[] q = new GamePlay.Quest[16];
        q[0] = Quest("Tutorial", GamePlay.QuestType.Food, "Eat two berries and drink once.");
        q[0]._questSetting.totalEating = 2;
        q[0].haveCutScene = true;
        q[0].cutScene = ArcherCutScene();
        q[1] = EnemyQuest("Wolves", 2, "Defeat the wolves.");
        // Escape uses greater with a distance of 30 from the Den and takes no action index.
        q[2] = Distance("Escape", GamePlay.Distance.greater, 30, Obj("Den", null, 5, 0, 5), "Run far from the den.");
        q[3] = Distance("Friend", GamePlay.Distance.less, 5, Obj("Meadow", null, 40, 0, 0), "Find your friend in the meadow.", 3);
        q[3].bunnyPos = Obj("BunnyPos3", null, 42, 0, 2).transform;
        q[3].actionMessage = "You found your friend!";
        q[4] = Distance("Burrow", GamePlay.Distance.less, 5, Obj("Burrow", null, -40, 0, 0), "Take your friend home.", 4);
        q[4].bunnyPos = Obj("BunnyPos4", null, 8, 0, -88).transform;
        // Quest 4 has the bunny along as an ally on the way home.
        q[4].isBunnyAlly = true;
        q[5] = Distance("Rescue", GamePlay.Distance.less, 5, Obj("CageSpot", null, 0, 0, 55), "Free your friend from the cage.", 5);
        q[5].bunnyPos = Obj("BunnyPos5", null, 0, 0, 60).transform;
        q[5].actionMessage = "Now run!";
        q[6] = Quest("Grown", GamePlay.QuestType.Food, "");
        q[6].haveCutScene = true;
        q[6].cutScene = IntroCutScenes();
        q[7] = Distance("Waterfall", GamePlay.Distance.less, 5, Obj("Waterfall", null, 30, 0, 30), "Reach the waterfall.", 7);
        q[7].actionWait = 1;
        q[7].actionMessage = "What a view!";
        q[8] = EnemyQuest("Hunters", 1, "Defeat the wolf.");
        q[8].haveCutScene = true;
        q[8].cutScene = PreviewCutScene();
        q[9] = Distance("Lake", GamePlay.Distance.less, 5, Obj("Lake", null, -30, 0, 30), "Walk your mate to the lake.", 9);
        q[9].deerGfPos = Obj("DeerGfPos9", null, 10, 0, -85).transform;
        q[9].isDeerGfAlly = true;
        q[9].actionWait = 1;
        q[10] = Quest("Feast", GamePlay.QuestType.Food, "");
        // Feast turns off hunger and thirst and asks for no drinking.
        q[10].noHungerThirst = true;
        q[10]._questSetting.totalDrinking = 0;
        q[11] = Distance("Stone", GamePlay.Distance.less, 5, Obj("Stone", null, 0, 0, -40), "Find the old stone.", 11);
        q[11].actionWait = 1;
        q[12] = Distance("MateRescue", GamePlay.Distance.less, 5, Obj("MateCageSpot", null, 60, 0, 55), "Free your mate.", 12);
        q[12].deerGfPos = Obj("DeerGfPos12", null, 60, 0, 60).transform;
        q[12].actionMessage = "Run together!";
        q[13] = EnemyQuest("Desert wolves", 1, "Defeat the desert wolf.");
        q[14] = Distance("Crystal", GamePlay.Distance.less, 5, Obj("Crystal", null, 20, 0, 0), "Touch the crystal.", 14);
        q[14].actionWait = 1;
        q[14].actionMessage = "You have magic!";
        q[15] = Distance("Cave", GamePlay.Distance.greater, 20, Obj("Cave", null, 0, 0, 0), "Leave the cave.");
        // distanceOf is the fawn for indices 0 to 5 and the deer from 6 on. For example, q[6]
        // Grown measures from players[1].
        for (int i = 0; i < q.Length; i++)
            q[i]._questSetting.distanceOf = game.players[i < 6 ? 0 : 1];
        return q;
    }

    static GameObject ArcherCutScene()
    {
        // The root starts inactive. Its cameras, markers and actors are children, so they are
        // hidden along with it.
        GameObject root = Obj("ArcherCutScene", active: false);
        CutSceneController cut = root.Add<CutSceneController>();
        cut.camPos = Obj("ArcherCamPos", root, 10, 3, -10).transform;
        cut.camLookAt = Obj("ArcherLookAt", root, 0, 1, 0).transform;
        cut.cutSceneCam = Obj("CutSceneCam", root, active: false);
        cut.cutSceneCam.Add<Camera>();
        cut.cutSceneCam.Add<RotateCameraAround>();
        cut.ArcherDummy = Obj("ArcherDummy", root, 15, 0, 0);
        cut.Archer = Obj("Archer", root, 15, 0, 0, active: false);
        GameObject arrow = Obj("ArcherArrow", root, 14, 1.5f, 0);
        arrow.Add<BulletShotC>();
        Obj("ArrowCam", arrow).Add<Camera>();
        // The dead deer is tagged cutSceneDead and carries its own camera child.
        GameObject dead = Obj("DeadDeer", root, 2, 0, 2, tag: "cutSceneDead");
        Obj("DeadCam", dead, 0, 2, -3).Add<Camera>();
        return root;
    }

    static GameObject PreviewCutScene()
    {
        GameObject root = Obj("PreviewCutScene", active: false);
        CutSceneController cut = root.Add<CutSceneController>();
        cut.camPos = Obj("PreviewCamPos", root, 0, 10, -20).transform;
        cut.camLookAt = Obj("PreviewLookAt", root, -25, 0, 20).transform;
        cut.cutSceneCam = Obj("PreviewCam", root, active: false);
        cut.cutSceneCam.Add<Camera>();
        cut.cutSceneCam.Add<RotateCameraAround>();
        return root;
    }

    static GameObject IntroCutScenes()
    {
        GameObject root = Obj("IntroCutScenes", active: false);
        CutSceneManager manager = root.Add<CutSceneManager>();
        manager.cutSceneCam = Obj("IntroCam", root, active: false);
        manager.cutSceneCam.Add<Camera>();
        // Two shots are used, held for 2 and 3.
        manager.cutScenes = new[]
        {
            new CutSceneManager.CutScene { startPos = Obj("IntroShot1", root, 0, 5, -20).transform, time = 2 },
            new CutSceneManager.CutScene { startPos = Obj("IntroShot2", root, 20, 8, 0).transform, time = 3 }
        };
        return root;
    }

    /// <summary>
    /// Each closure captures the object it was given, so a listener switches that same panel on or
    /// off every time the event fires.
    /// </summary>
    static UnityAction On(GameObject go) { return () => go.SetActive(true); }
    static UnityAction Off(GameObject go) { return () => go.SetActive(false); }
    static void Wire(UnityEvent e, params UnityAction[] calls)
    {
        foreach (UnityAction call in calls)
            e.AddListener(call);
    }
}
