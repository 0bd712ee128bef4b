/*
 * Exercises many small scene components of the example, each test in a fresh world built by the
 * Play base class. Each test loads a scene through Quest, Level or Load, advances simulated time
 * with Wait, and then asserts on objects found by name, on their components or on lines in
 * Engine.Log. Because Wait accumulates, the asserted moments in a test are the sums of all waits
 * before them. Field reads private state by reflection, and Sounds counts live audio sources by
 * clip name.
 */
using System.Linq;
using System.Reflection;
using BeatEmUpTemplate;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EverywhereTests : Play
{
    /// <summary>
    /// Reads a non-public instance field declared on the target's runtime type. A field that exists
    /// only on a base class is not found, so GetValue is then called on null and throws.
    /// </summary>
    static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    /// <summary>
    /// Counts the AudioSource components on the parent and its children whose clip is set and has
    /// this name. The bare s.clip test uses Unity's object-to-bool conversion, which also skips
    /// destroyed clips.
    /// </summary>
    static int Sounds(GameObject parent, string clip)
    {
        return parent.GetComponentsInChildren<AudioSource>().Count(s => s.clip && s.clip.name == clip);
    }

    [Fact]
    public void PropShowsItsGainThenGoes()
    {
        // On quest 1 the Log prop reports its gain as a green "+20" popup. Its collider is off by
        // 5 s, and the object is gone by 12 s in total.
        Quest(1);
        Wait(0.05f);
        GameObject log = Find("Log");
        Assert.Equal("Props", log.tag);
        DamagePopupC popup = One<DamagePopupC>();
        Assert.Equal("+20", popup.damage);
        Assert.Equal(Color.green, popup.fontStyle.normal.textColor);
        Wait(5);
        Assert.False(log.GetComponent<Collider>().enabled);
        Wait(7);
        Assert.Null(Find("Log"));
    }

    [Fact]
    public void EffectsBurnHitExpireAndSound()
    {
        Level(1);
        Wait(0.1f);
        Assert.NotNull(Find("Fire(Clone)"));
        Assert.False(Find("Haystack").GetComponent<Collider>().isTrigger);
        Assert.Equal(1, Sounds(Find("Boom"), "Explosion"));
        Assert.True(Find("Rex").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Rex|Stand1B1"));
        Wait(0.5f);
        // By 0.6 s the Cube and the Bullet are destroyed. Smoke exists at 2.9 s and is gone by 3.1
        // s, and Flash is active at 3.1 s and inactive by 4.2 s.
        Assert.Null(Find("Cube"));
        Assert.Null(Find("Bullet"));
        Wait(2.3f);
        Assert.NotNull(Find("Smoke"));
        Wait(0.2f);
        Assert.Null(Find("Smoke"));
        Assert.True(Find("Flash").activeSelf);
        Wait(1.1f);
        Assert.False(Find("Flash").activeSelf);
    }

    [Fact]
    public void FoodPlaysItsEatClipForThePlayerOnTheFirstQuest()
    {
        Quest(0);
        Wait(0.1f);
        // The first pooled child is the food item. Moving Fawn onto its x and z must start the
        // food's eat animation within 0.05 s.
        GameObject food = Find("Pooled").transform.GetChild(0).gameObject;
        Do("move Fawn " + food.transform.position.x + " 0 " + food.transform.position.z);
        Wait(0.05f);
        Assert.True(food.GetComponent<Animation>().IsPlaying("Kang|IdleB"));
    }

    [Fact]
    public void CamLerpEasesTowardItsTarget()
    {
        Load("MainMenu");
        GameObject cam = Find("Main Camera");
        Transform to = Find("MenuCamTo").transform;
        float before = Vector3.Distance(cam.transform.position, to.position);
        Wait(1);
        float after = Vector3.Distance(cam.transform.position, to.position);
        // After 1 s of easing, the remaining distance must be 30–45 % of the starting one. A
        // linear move or an instant snap would fall outside that range.
        Assert.InRange(after, before * 0.3f, before * 0.45f);
        // SetPos snaps the camera to the "from" transform at once, with no waiting.
        CamLerp.ins.SetPos(Find("MenuCamFrom").transform, to);
        Assert.Equal(Find("MenuCamFrom").transform.position, cam.transform.position);
    }

    [Fact]
    public void CameraShakeShakesItsOwnTransformThenRests()
    {
        Quest(1);
        CameraShake shake = One<CameraShake>();
        // The shake moves its own transform, so the camera's local position is compared before the
        // shake, during it and after it.
        Assert.Equal(shake.transform, shake.camTransform);
        Vector3 start = shake.transform.localPosition;
        Wait(0.1f);
        Assert.NotEqual(start, shake.transform.localPosition);
        Wait(0.5f);
        // Once shakeDuration has counted down to 0, the local position must be back exactly at its
        // start.
        Assert.Equal(0, shake.shakeDuration);
        Assert.Equal(start, shake.transform.localPosition);
        NoExceptions();
    }

    [Fact]
    public void ShopModelSpinsOrFollowsARightDrag()
    {
        Load("MainMenu");
        Wait(0.1f);
        Do("click MainMenu.PlayGame");
        Transform model = Find("ShopModel").transform;
        float start = model.eulerAngles.y;
        Wait(1);
        // Mathf.Repeat folds the yaw change into 0..360, so a wrap still compares. For example, a
        // start of 355 and an end of 7.5 give Repeat(-347.5, 360) = 12.5 degrees for one idle
        // second.
        Assert.Equal(12.5f, Mathf.Repeat(model.eulerAngles.y - start, 360), 0);
        start = model.eulerAngles.y;
        Do("mouse 1 2 0 0.5");
        // The right-button drag replaces the idle spin during the gesture, giving a 310 degree
        // change instead.
        Assert.Equal(310, Mathf.Repeat(model.eulerAngles.y - start, 360), 0);
    }

    [Fact]
    public void QuestTraySlidesAndSwapsItsSprite()
    {
        Level(1);
        Wait(0.1f);
        // The first click plays QuestSlide, and after 1.6 s the button shows TrayClosed. A second
        // click plays QuestSlideR and restores TrayOpen.
        Do("click questOpenClose.OpenClose");
        Assert.True(Find("QuestTray").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("QuestSlide"));
        Wait(1.6f);
        Assert.Equal("TrayClosed", Find("TrayButton").GetComponent<Image>().sprite.name);
        Do("click questOpenClose.OpenClose");
        Wait(1.6f);
        Assert.True(Find("QuestTray").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("QuestSlideR"));
        Assert.Equal("TrayOpen", Find("TrayButton").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void HealthBarFillsTowardHealthOverMax()
    {
        Level(1);
        Wait(0.1f);
        Assert.Equal("Player", TextOf("PlayerName"));
        Find("Player").GetComponent<StatusC>().OnDamage(50);
        Wait(0.1f);
        float early = Find("PlayerHealth").GetComponent<Image>().fillAmount;
        // Right after 50 damage the bar has only started to drop, so it sits strictly between full
        // and half. After 3 s it settles at 0.5 to two decimals.
        Assert.InRange(early, 0.51f, 0.99f);
        Wait(3);
        Assert.Equal(0.5f, Find("PlayerHealth").GetComponent<Image>().fillAmount, 2);
    }

    [Fact]
    public void NamedSoundsWaitTheirMinimumTimeOnItselfOrAtATransform()
    {
        Load("MainMenu");
        Wait(0.1f);
        Assert.Equal(1, Sounds(Find("BGM"), "BGM"));
        AudioPlayer player = GlobalAudioPlayer.audioPlayer;
        Assert.Equal(Find("AudioPlayer"), player.gameObject);
        GlobalAudioPlayer.PlaySFX("ButtonSound");
        // Two ButtonSound calls in the same instant leave one source, and the empty name adds no
        // ButtonSound. After 0.15 s a third call is allowed, and the earlier source is still
        // counted.
        GlobalAudioPlayer.PlaySFX("ButtonSound");
        GlobalAudioPlayer.PlaySFX("");
        Assert.Equal(1, Sounds(player.gameObject, "ButtonSound"));
        Wait(0.15f);
        GlobalAudioPlayer.PlaySFX("ButtonSound");
        Assert.Equal(2, Sounds(player.gameObject, "ButtonSound"));
        GameObject at = Find("MenuCamTo");
        GlobalAudioPlayer.PlaySFXAtPosition("Explosion", at.transform.position, at.transform);
        // The positional Explosion works the same way, with sources attached under the given
        // transform. A repeat is dropped at once, but one after 0.6 s makes two.
        GlobalAudioPlayer.PlaySFXAtPosition("Explosion", at.transform.position, at.transform);
        Assert.Equal(1, Sounds(at, "Explosion"));
        Wait(0.6f);
        GlobalAudioPlayer.PlaySFXAtPosition("Explosion", at.transform.position, at.transform);
        Assert.Equal(2, Sounds(at, "Explosion"));
        GlobalAudioPlayer.PlayMusic("LevelUp");
        Assert.Equal(1, Sounds(player.gameObject, "LevelUp"));
    }

    [Fact]
    public void FlatMeshesForTheRockTheTerrainAndTheGroup()
    {
        Quest(1);
        Wait(0.05f);
        Mesh rock = Find("Rock").GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal("RockMesh_Flat", rock.name);
        // The flat rock mesh has 36 vertices, its first normal points along -z, and every vertex
        // colour is mid grey. It renders only with the VertexColor material.
        Assert.Equal(36, rock.vertexCount);
        Assert.Equal(new Vector3(0, 0, -1), rock.normals[0]);
        Assert.All(rock.colors, c => Assert.Equal(new Color(0.5f, 0.5f, 0.5f), c));
        Assert.Equal(new[] { "VertexColor" }, Find("Rock").GetComponent<Renderer>().sharedMaterials.Select(m => m.name));
        Transform terrain = Find("FlatTerrain").transform;
        Assert.Equal(1, terrain.childCount);
        Assert.Equal(24, terrain.GetChild(0).GetComponent<MeshFilter>().sharedMesh.vertexCount);
        Mesh combined = Find("Boulders").GetComponent<MeshFilter>().sharedMesh;
        // The Boulders mesh is combined from its children. 108 vertices is three times the rock's
        // 36, and Aggregate(Vector3.Max) gives the componentwise maximum corner over all vertices.
        Assert.Equal(108, combined.vertexCount);
        Assert.Equal(new Vector3(7, 1, 1), combined.vertices.Aggregate(Vector3.Max));
    }

    [Fact]
    public void MeshCombineLogsWhyAGroupCannotBeCombined()
    {
        Quest(1);
        // The collection must be swapped before the first Wait, because combining happens while
        // the scene runs. EnemyPoints holds no meshes, so only the NO_MESHES error is logged and
        // no MeshFilter is added.
        One<Runtime_MeshCombine>().meshfilterCollection = Find("EnemyPoints").transform;
        Wait(0.05f);
        Assert.Contains("Error: NO_MESHES", Engine.Log);
        Assert.Null(Find("Boulders").GetComponent<MeshFilter>());
    }

    [Fact]
    public void WolvesIdleTurnWalkAndTurnOnHittingAWall()
    {
        Quest(1);
        GameObject wolf = Find("Wolf(Clone)");
        Vector3 start = wolf.transform.position;
        Wait(2.1f);
        // After idling the wolf has turned to a yaw of 45–134 (0.01 of slack at the top) and
        // walks. It then covers 7–9 units in 2 s.
        Assert.InRange(wolf.transform.eulerAngles.y, 45, 134.01f);
        Assert.True(wolf.GetComponent<Animation>().IsPlaying("Walk"));
        Wait(2);
        Assert.InRange(Vector3.Distance(start, wolf.transform.position), 7, 9);
        // While freezeAll is set the wolf must not move and must play Idle. The flag is cleared
        // before asserting so the later steps run normally.
        GlobalConditionC.freezeAll = true;
        Vector3 frozen = wolf.transform.position;
        Wait(1);
        GlobalConditionC.freezeAll = false;
        Assert.Equal(frozen, wolf.transform.position);
        Assert.True(wolf.GetComponent<Animation>().IsPlaying("Idle"));
        // Facing yaw 0 while standing on the Rock counts as hitting a wall, and within 0.05 s the
        // wolf turns back into the 45–134 range.
        wolf.transform.eulerAngles = Vector3.zero;
        wolf.transform.position = Find("Rock").transform.position;
        Wait(0.05f);
        Assert.InRange(wolf.transform.eulerAngles.y, 45, 134.01f);
    }

    [Fact]
    public void LookupsFindTheirObjects()
    {
        QuestManager qm = Level(1);
        Wait(0.05f);
        GameController controller = One<GameController>();
        Assert.Equal(Find("MasterPoint").transform, controller.Master);
        Assert.Equal(Find("Player"), controller.Player);
        // AiFriend, AllyHealthBar, Quests and Quest are private, so they are compared through
        // Field against the objects found by name.
        Assert.Equal(Find("Ally1").GetComponent<AIfriendC>(), Field(controller, "AiFriend"));
        Assert.Equal(Find("Ally1").GetComponent<HealthBar1>(), Field(controller, "AllyHealthBar"));
        Assert.Equal(qm, Field(One<Arrow>(), "Quests"));
        Assert.Equal(qm, Field(One<Findable>(), "Quest"));
        Assert.Equal(3, One<InAppPlyersData>().playerData.Length);
        Assert.Equal(3000, One<InAppPlyersData>().playerData[0].prices[2]);
        Assert.Equal(5, One<PlayerQuestDataC>().MyQuest[0].SpawnTime);
    }
}
