/*
 * Runs the README's first fenced code block as console commands and checks the replies. It also
 * checks the error replies for unknown commands, objects and scenes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExampleTests : Play
{
    [Fact]
    public void ReadmeSampleWalksFromTheMenuToTheFirstLevelUp()
    {
        string dir = Directory.GetCurrentDirectory();
        // Walks up from the working directory until a folder holds README.md.
        while (!File.Exists(Path.Combine(dir, "README.md")))
            dir = Path.GetDirectoryName(dir);
        string readme = File.ReadAllText(Path.Combine(dir, "README.md"));
        // Index 1 of the split is the text between the first pair of ``` fences.
        string sample = readme.Split("```")[1];
        Engine.LoadScene("MainMenu");
        // Empty replies mean success, so only informative replies remain.
        string[] replies = sample.Split('\n').Select(Program.Do).Where(r => r != "").ToArray();
        Assert.Equal("LevelUpPanel: active", replies[0]);
        // The second reply quotes a number, which must be 30–49 under the fixed random seed.
        Assert.InRange(int.Parse(replies[1].Split('"')[1]), 30, 49);
        Assert.Equal("Jungle", Engine.ActiveSceneName);
        NoExceptions();
    }

    [Fact]
    public void UnknownCommandsAndNamesAreReported()
    {
        Engine.LoadScene("MainMenu");
        Assert.Equal("unknown command jump", Program.Do("jump"));
        Assert.Equal("no active GamePlay", Program.Do("click GamePlay.Ok"));
        Assert.Equal("no object Nothing", Program.Do("show Nothing"));
        Assert.Equal("no scene Moon", Program.Do("load Moon"));
    }
}
