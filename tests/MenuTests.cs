using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MainMenuLeadsToTheChoosePlayerPanel()
    {
        Load("MainMenu");
        Wait(0.1f);
        Assert.True(Active("MainPanel"));
        Do("click MainMenu.play");
        Assert.True(Active("ChoosePlayerPanel"));
        Assert.False(Active("MainPanel"));
        NoExceptions();
    }
}
