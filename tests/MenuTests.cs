/*
 * Drives the main menu and the shop through clicked buttons and keys, and checks panel visibility,
 * sprites and PlayerPrefs keys. Shop tests seed TotalScore or ownership keys first, then step
 * through skins and antlers with Next, Prev and SkinOrAntler. Purchases check both the deducted
 * coins and the per-item flag stored under the item's name.
 */
using MalbersAnimations.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Shared setup that waits for the menu to start, opens the shop and waits again so its panels
    /// are built.
    /// </summary>
    void OpenShop()
    {
        Load("MainMenu");
        Wait(0.1f);
        Do("click MainMenu.PlayGame");
        Wait(0.1f);
    }

    [Fact]
    public void MainMenuPanelsFollowTheButtons()
    {
        Load("MainMenu");
        Wait(0.1f);
        Assert.True(Active("MainPanel"));
        Assert.False(Active("InApp"));
        // The button path runs play, then ChoosePlayer2, then PlayFreeMode. It stores Player = 1,
        // shows the Deer sprite and finally replaces MenuRoot with InApp.
        Do("click MainMenu.play");
        Assert.True(Active("ChoosePlayerPanel"));
        Do("click MainMenu.ChoosePlayer2");
        Assert.Equal(1, PlayerPrefs.GetInt("Player"));
        Assert.Equal("Deer", Find("SelectGameButton").GetComponent<Image>().sprite.name);
        Assert.True(Active("ChooseGamePanel"));
        Do("click MainMenu.PlayFreeMode");
        Assert.True(Active("InApp"));
        Assert.False(Active("MenuRoot"));
        NoExceptions();
    }

    [Fact]
    public void EscapeOpensTheRateThenTheExitWindow()
    {
        Load("MainMenu");
        Wait(0.1f);
        // Escape first opens the rate prompt. Ratelater leads to the exit prompt, and ExitNo
        // returns to the main panel.
        Do("key Escape");
        Assert.True(Active("RatePanel"));
        Assert.False(Active("MainPanel"));
        Do("click MainMenu.Ratelater");
        Assert.True(Active("ExitPanel"));
        Do("click MainMenu.ExitNo");
        Assert.True(Active("MainPanel"));
        Assert.False(Active("ExitPanel"));
        // RateNow closes the rate panel instead. Exityes only sets Engine.QuitRequested.
        Do("key Escape", "click MainMenu.RateNow");
        Assert.True(Active("MainPanel"));
        Assert.False(Active("RatePanel"));
        Do("click MainMenu.Exityes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void NameVolumeAndDemo()
    {
        Load("MainMenu");
        Wait(0.1f);
        Do("click MainMenu.ChangeName");
        // The typed name is read from the PlayerName Text when SaveName runs, and saving also
        // marks the game as Started.
        Find("PlayerName").GetComponent<Text>().text = "Bambi";
        Do("click MainMenu.SaveName");
        Assert.Equal("Bambi", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal(1, PlayerPrefs.GetInt("Started"));
        Assert.True(Active("InApp"));
        Assert.True(Active("PlayerNameInApp"));
        // triggerAudio toggles AudioListener.volume between 0 and 1 and swaps the button sprite to
        // match.
        Do("click MainMenu.triggerAudio");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("VolumeOff", Find("VolumeButton").GetComponent<Image>().sprite.name);
        Do("click MainMenu.triggerAudio");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("VolumeOn", Find("VolumeButton").GetComponent<Image>().sprite.name);
        Do("click MainMenu.playDemo");
        Assert.Equal("Loading", Engine.ActiveSceneName);
        Assert.Equal(1, PlayerPrefs.GetInt("demo"));
        Assert.Equal(0, PlayerPrefs.GetInt("setTexture"));
    }

    [Fact]
    public void SkinShopBuysAndPlays()
    {
        // With 2000 coins the first skin is already Owned. The next one, SkinWhite at 500, leaves
        // 2000 - 500 = 1500 and sets SkinWhite to 1.
        PlayerPrefs.SetInt("TotalScore", 2000);
        OpenShop();
        Assert.Equal("Owned", TextOf("PriceText"));
        Assert.True(Active("PlayButton"));
        Do("click InAppPurchase.Next");
        Assert.Equal("SkinWhite", Find("ShopBody").GetComponent<SkinnedMeshRenderer>().material.name);
        Assert.Equal("500", TextOf("PriceText"));
        Assert.True(Active("BuyButton"));
        Do("click InAppPurchase.Buy", "click InAppPurchase.Buy_Yes");
        Assert.Equal(1500, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("SkinWhite"));
        Assert.Equal("Owned", TextOf("PriceText"));
        Do("click InAppPurchase.PlayLevel");
        Assert.Equal(1, PlayerPrefs.GetInt("Skin"));
        Assert.Equal(0, PlayerPrefs.GetInt("Antler"));
        Assert.Equal("Loading", Engine.ActiveSceneName);
    }

    [Fact]
    public void BuyTakesTheUnownedItemOnlyWhenTheCoinsCoverIt()
    {
        PlayerPrefs.SetInt("TotalScore", 1000);
        OpenShop();
        // Switching to antlers, stepping once and switching back leaves the price at 800. Buying
        // takes that unowned antler, so 1000 - 800 = 200 and AntlerBranched is set.
        Do("click InAppPurchase.SkinOrAntler False", "click InAppPurchase.Next", "click InAppPurchase.SkinOrAntler True");
        Assert.Equal("800", TextOf("PriceText"));
        Do("click InAppPurchase.Buy", "click InAppPurchase.Buy_Yes");
        Assert.Equal(200, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("AntlerBranched"));
        // SkinWhite costs 500, which 200 coins do not cover, so nothing changes and Buy stays
        // visible.
        Do("click InAppPurchase.Next", "click InAppPurchase.Buy", "click InAppPurchase.Buy_Yes");
        Assert.Equal(200, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("SkinWhite"));
        Assert.True(Active("BuyButton"));
    }

    [Fact]
    public void NextAndPrevWrapThroughSkinsAndAntlers()
    {
        OpenShop();
        // Prev from the first skin wraps to the last, SkinGold at 1500, and Next wraps back to
        // SkinBrown.
        Do("click InAppPurchase.Prev");
        Assert.Equal("SkinGold", Find("ShopBody").GetComponent<SkinnedMeshRenderer>().material.name);
        Assert.Equal("1500", TextOf("PriceText"));
        Do("click InAppPurchase.Next");
        Assert.Equal("SkinBrown", Find("ShopBody").GetComponent<SkinnedMeshRenderer>().material.name);
        // On the antler list Prev wraps to AntlerRoyal at 2000. Next returns to AntlerSmall, which
        // is mesh index 0 of the second ActiveMeshes group.
        Do("click InAppPurchase.SkinOrAntler False", "click InAppPurchase.Prev");
        Assert.True(Active("AntlerRoyal"));
        Assert.False(Active("AntlerSmall"));
        Assert.Equal("2000", TextOf("PriceText"));
        Do("click InAppPurchase.Next");
        Assert.True(Active("AntlerSmall"));
        Assert.Equal(0, Find("ShopModel").GetComponent<ActiveMeshes>().Meshes[1].Current);
    }

    [Fact]
    public void OwnershipIsKeptByNameAndNeedsSkinAndAntler()
    {
        // Owning AntlerBranched alone keeps Buy visible while the skin is SkinWhite. Only the
        // owned SkinBrown paired with an owned antler shows Owned and Play.
        PlayerPrefs.SetInt("AntlerBranched", 1);
        OpenShop();
        Do("click InAppPurchase.Next");
        Assert.True(Active("BuyButton"));
        Do("click InAppPurchase.SkinOrAntler False", "click InAppPurchase.Next");
        Assert.True(Active("BuyButton"));
        Do("click InAppPurchase.SkinOrAntler True", "click InAppPurchase.Prev");
        Assert.Equal("Owned", TextOf("PriceText"));
        Assert.True(Active("PlayButton"));
        Assert.False(Active("BuyButton"));
    }

    [Fact]
    public void RewardedVideoPaysOnceAfterTheShopWasOpenedBefore()
    {
        OpenShop();
        Do("click InAppPurchase.HomeButton");
        Wait(0.1f);
        Do("click MainMenu.PlayGame");
        Wait(0.1f);
        // After the shop was opened once and reopened from home, the video reward pays 500 and
        // offers WatchAgain.
        Do("click InAppPurchase.WatchVideo_Yes");
        Assert.Equal(500, PlayerPrefs.GetInt("TotalScore"));
        Assert.True(Active("WatchAgainPanel"));
        Do("click InAppPurchase.CloseWatchAgain");
        Assert.False(Active("WatchAgainPanel"));
        NoExceptions();
    }

    [Fact]
    public void TextureShopBuysWhenTheScoreCoversThePrice()
    {
        OpenShop();
        Do("click inappurchase.ChooseTexture 2");
        Assert.Equal("3000", TextOf("TexturePriceText"));
        Assert.Equal("BodySnow", Find("TextureModel").GetComponent<SkinnedMeshRenderer>().materials[1].mainTexture.name);
        Assert.True(Active("BuyTextureButton"));
        // With no Score, openbuyy offers videos instead of buying.
        Do("click inappurchase.openbuyy");
        Assert.True(Active("WatchVideoPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("BodySnow"));
        // Three videos give 3000, which is 1000 each, and that covers the 3000 price.
        Do("click inappurchase.watchVideo", "click inappurchase.watchVideo", "click inappurchase.watchVideo");
        Assert.Equal(3000, PlayerPrefs.GetInt("Score"));
        Assert.False(Active("WatchVideoPanel"));
        // This second openbuyy buys: Score goes 3000 → 0 and BodySnow is set.
        Do("click inappurchase.openbuyy");
        Assert.Equal(0, PlayerPrefs.GetInt("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("BodySnow"));
        Assert.True(Active("PlayTextureButton"));
        Wait(0.1f);
        // setTexture takes the chosen index 2 only after a frame has passed.
        Assert.Equal(2, PlayerPrefs.GetInt("setTexture"));
        Do("click inappurchase.close");
        Assert.True(Active("BuyTextureButton"));
        Assert.False(Active("PlayTextureButton"));
        Do("click inappurchase.GoToLevelSelection");
        Assert.Equal("LevelSelection", Engine.ActiveSceneName);
    }

    [Theory]
    [InlineData(11, "Jungle")]
    [InlineData(12, "Desert")]
    [InlineData(14, "Desert")]
    [InlineData(15, "Snow")]
    public void LoadingFillsThenPicksTheQuestsWorld(int quest, string world)
    {
        // Quest 11 maps to Jungle, 12 and 14 to Desert, and 15 to Snow.
        PlayerPrefs.SetInt("Quest", quest);
        Load("Loading");
        Wait(1);
        Assert.Equal("Loading", Engine.ActiveSceneName);
        // Halfway through, the bar is 40–60 % full and the Loading scene is still active. The
        // world loads by 2.2 s.
        Assert.InRange(Find("LoadingBar").GetComponent<Image>().fillAmount, 0.4f, 0.6f);
        Wait(1.2f);
        Assert.Equal(world, Engine.ActiveSceneName);
    }
}
