using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh world, the example's scenes and empty PlayerPrefs.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Program.Boot();
        Random.InitState(7);
    }

    protected static void Load(string scene) { Engine.LoadScene(scene); }

    /// <summary>A quest of the quest game, as the saved "Quest" picks it.</summary>
    protected static void Quest(int quest, string world = "Jungle")
    {
        PlayerPrefs.SetInt("Quest", quest);
        Load(world);
    }

    /// <summary>A level of the older quest mode, chosen in LevelSelection.</summary>
    protected static QuestManager Level(int level)
    {
        Load("LevelSelection");
        Do("click LevelSelection.SelectLevel " + level);
        return One<QuestManager>();
    }
    protected static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Assert.Equal("", Program.Do(c));
    }
    protected static void Wait(float seconds) { Engine.Run(seconds); }
    protected static GameObject Find(string name) { return Engine.FindAny(name); }
    protected static bool Active(string name) { return Find(name).activeInHierarchy; }
    protected static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }
    protected static T One<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
    protected static void NoExceptions() { Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error: Exception")); }
}
