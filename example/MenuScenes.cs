/*
 * Lays out the menu-side scenes by creating objects and filling the fields that the menu scripts
 * read, as a saved scene would hold them. MainMenu builds a camera with CamLerp between two marker
 * transforms, and a canvas split into a menu root and an in-app shop root. It then hands the
 * panels, texts and buttons it made to the MainMenu, gameStartPoint, InAppPurchase and
 * inappurchase components. Loading and LevelSelection only make a tagged camera and their one
 * controller. Audio is shared with the quest scenes, which pass false to skip the background
 * music.
 */
using BeatEmUpTemplate;
using MalbersAnimations.Utilities;
using UnityEngine;
using UnityEngine.UI;
using static Layout;

/// <summary>
/// The scenes' layouts, in plain code, with the values an inspector would hold.
/// </summary>
public static partial class Scenes
{
    /// <summary>The sound player every scene has, with the named sounds the scripts play; the quest worlds have their own music.</summary>
    static void Audio(bool bgm = true)
    {
        // Only the BGM item loops, and it gets a length of 120. The quest worlds call this with
        // false and start their own music source instead.
        if (bgm)
            Obj("BGM").Add<AudioControl>().sound = new[] { Sound("BGM", 0, true, 120) };
        // The second argument of Sound is the minimum time between calls. ButtonSound can
        // therefore replay after 0.1, while LevelUp and LevelFail wait 1 and Explosion waits 0.5.
        Obj("AudioPlayer").Add<AudioPlayer>().sound = new[] { Sound("ButtonSound", 0.1f), Sound("LevelUp", 1, false, 2), Sound("LevelFail", 1, false, 2), Sound("Explosion", 0.5f) };
        Obj("ConsoliAds").Add<ConsoliAds>();
    }

    public static void MainMenu()
    {
        Audio();
        GameObject cam = Obj("Main Camera", null, 0, 1, -10, tag: "MainCamera");
        cam.Add<Camera>();
        CamLerp lerp = cam.Add<CamLerp>();
        lerp.fromPos = Obj("MenuCamFrom", null, 0, 1, -10).transform;
        lerp.to = Obj("MenuCamTo", null, 0, 2, -6).transform;

        GameObject canvas = Obj("Canvas");
        canvas.Add<Canvas>();
        // Menu panels hang under MenuRoot and shop objects under InApp. gameStartPoint is given
        // both roots below.
        GameObject menuRoot = Obj("MenuRoot", canvas);
        GameObject inApp = Panel("InApp", canvas);

        MainMenu menu = Obj("MainMenuController").Add<MainMenu>();
        menu.gameObject.Add<AudioSource>();
        // Panel defaults to inactive, so MainPanel is the only menu panel that starts visible.
        menu.MainPanel = Panel("MainPanel", menuRoot, true);
        menu.Rate = Panel("RatePanel", menuRoot);
        menu.chooseGame = Panel("ChooseGamePanel", menuRoot);
        menu.Exit = Panel("ExitPanel", menuRoot);
        menu.ChoosePlayerPnl = Panel("ChoosePlayerPanel", menuRoot);
        menu.getBonusPnl = Panel("GetBonusPanel", menuRoot);
        menu.NamePnl = Panel("NamePanel", menuRoot);
        // PlayerName is a child of the name panel, so it is hidden whenever that panel is.
        menu.PlayerName = Txt("PlayerName", menu.NamePnl);
        menu.PlayerNameInApp = Txt("PlayerNameInApp", inApp);
        menu.msg = Txt("Message", menuRoot);
        menu.volumeBtn = Btn("VolumeButton", menu.MainPanel);
        menu.Player2Btn = Btn("Player2Button", menu.ChoosePlayerPnl);
        menu.Player3Btn = Btn("Player3Button", menu.ChoosePlayerPnl);
        menu.SelectGameBtn = Btn("SelectGameButton", menu.chooseGame);
        // The player sprites are in the order Fawn, Deer, Stag. The volume sprites put off at
        // index 0 and on at index 1.
        menu.playerImage = new[] { new Sprite("Fawn"), new Sprite("Deer"), new Sprite("Stag") };
        menu.volImg = new[] { new Sprite("VolumeOff"), new Sprite("VolumeOn") };

        gameStartPoint start = Obj("GameStartPoint").Add<gameStartPoint>();
        start.MainMenu = menuRoot;
        start.InApp = inApp;

        // The shop's model: a body and three antlers on its ActiveMeshes, turning on its spot.
        GameObject model = Obj("ShopModel", inApp);
        model.Add<RotateObjectWithSwipe>();
        SkinnedMeshRenderer body = Skin("ShopBody", model, "SkinBrown");
        ActiveMeshes meshes = model.Add<ActiveMeshes>();
        // Set 1 holds the three antlers with only the small one active, which is the antler priced
        // at 0 below.
        meshes.Meshes = new[]
        {
            new ActiveMeshes.MeshSet { Name = "Body", meshes = new[] { body.gameObject } },
            new ActiveMeshes.MeshSet { Name = "Antlers", meshes = new[] { Obj("AntlerSmall", model), Obj("AntlerBranched", model, active: false), Obj("AntlerRoyal", model, active: false) } }
        };

        InAppPurchase shop = Obj("SkinShop", inApp).Add<InAppPurchase>();
        shop.player = model;
        shop.playerMesh = body;
        shop.skins = new[]
        {
            new InAppPurchase.Skin { mat = body.sharedMaterial, skinPrice = 0 },
            new InAppPurchase.Skin { mat = new Material("SkinWhite"), skinPrice = 500 },
            new InAppPurchase.Skin { mat = new Material("SkinGold"), skinPrice = 1500 }
        };
        shop.antlers = new[]
        {
            new InAppPurchase.Antler { item = meshes.Meshes[1].meshes[0], antlerPrice = 0 },
            new InAppPurchase.Antler { item = meshes.Meshes[1].meshes[1], antlerPrice = 800 },
            new InAppPurchase.Antler { item = meshes.Meshes[1].meshes[2], antlerPrice = 2000 }
        };
        shop.BuyButton = Btn("BuyButton", inApp).gameObject;
        shop.PlayButton = Btn("PlayButton", inApp).gameObject;
        shop.BuyCanvas = Panel("BuyCanvas", inApp);
        shop.WatchAgain = Panel("WatchAgainPanel", inApp);
        shop.Text_Price = Txt("PriceText", inApp);
        shop.Text_Cash = Txt("CashText", inApp);
        shop.Sound_Touch = new AudioClip("Touch");
        // This is the name of a scene registered in Program.Boot.
        shop.levelToLoad = "Loading";

        // The texture shop: three body and hair textures with their prices.
        inappurchase textures = Obj("TextureShop", inApp).Add<inappurchase>();
        textures.buyy = Btn("BuyTextureButton", inApp).gameObject;
        textures.BuyPnl = Panel("BuyTexturePanel", inApp);
        textures.playbtn = Btn("PlayTextureButton", inApp).gameObject;
        textures.InAppCamera = Obj("InAppCamera", inApp);
        textures.scoretxt = Txt("ScoreText", inApp);
        textures.Playerprice = Txt("TexturePriceText", inApp);
        textures.nameInInApp = Txt("NameInInApp", inApp);
        textures.watchVideoPanel = Panel("WatchVideoPanel", inApp);
        textures.camPos = new[] { Obj("InAppCamPos", inApp).transform };
        // playerData is not created here, so the component must already supply slot 0. Body
        // textures, hair textures and prices are each three entries listed in the same order.
        textures.playerData[0] = new playerSetting
        {
            PlayerBody = Skin("TextureModel", inApp, "Hair", "Body"),
            playerTexture = new Texture[] { new Texture("BodyBrown"), new Texture("BodySpotted"), new Texture("BodySnow") },
            playerHairTexture = new Texture[] { new Texture("HairBrown"), new Texture("HairSpotted"), new Texture("HairSnow") },
            prices = new[] { 0, 1000, 3000 }
        };
    }

    public static void Loading()
    {
        Obj("Main Camera", tag: "MainCamera").Add<Camera>();
        loading load = Obj("Loading").Add<loading>();
        // fillAmount starts at 0, so the bar begins empty.
        load.speed = 0.5f;
        load.fillImage = Obj("LoadingBar").Add<Image>();
        load.fillImage.fillAmount = 0;
    }

    public static void LevelSelection()
    {
        Obj("Main Camera", tag: "MainCamera").Add<Camera>();
        Obj("LevelSelection").Add<LevelSelection>();
    }
}
