/*
 * Runs a skin shop. It shows the saved "Score", previews a texture index on playerData[p] and
 * stores ownership as a PlayerPrefs int keyed by the texture's asset name, where 1 means owned. On
 * its first pass, Update resets to texture 0, applies it and marks it owned. After that, every
 * frame it refreshes the score text and saves textureNo under "setTexture". A purchase subtracts
 * the price from the score. A finished rewarded video adds 1000.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class inappurchase : MonoBehaviour
{
    public GameObject buyy;
    public GameObject BuyPnl;
    public GameObject playbtn;
    public GameObject InAppCamera;
    public Text scoretxt;
    public Text Playerprice;
    public playerSetting[] playerData = new playerSetting[3];
    string setTexture;
    public Text nameInInApp;
    public int textureNo;
    gameStartPoint start;
    /// <summary>
    /// Only ever set to 0 here, so every lookup uses playerData[0].
    /// </summary>
    int p;

    int scorecount;
    public GameObject watchVideoPanel;
    public static int count = 0;
    public Transform[] camPos;
    public static int set;
    /// <summary>
    /// False until the first Update has run its one-time reset.
    /// </summary>
    bool temp;

    void Start()
    {
        temp = false;

        playbtn.SetActive(true);
        textureNo = 0;
        start = FindObjectOfType(typeof(gameStartPoint)) as gameStartPoint;
        nameInInApp.text = PlayerPrefs.GetString("PlayerName");
    }
    void Update()
    {
        if (!temp)
        {
            buyy.SetActive(false);
            p = 0;
            scorecount = PlayerPrefs.GetInt("Score");
            scoretxt.text = scorecount.ToString();
            count = 0;
            textureNo = 0;
            // Material 0 takes the hair texture and material 1 the body texture, at the same
            // index.
            playerData[p].PlayerBody.materials[0].mainTexture = playerData[p].playerHairTexture[textureNo];
            playerData[p].PlayerBody.materials[1].mainTexture = playerData[p].playerTexture[textureNo];
            PlayerPrefs.SetInt(playerData[p].playerTexture[textureNo].name, 1);
            temp = true;
        }

        scorecount = PlayerPrefs.GetInt("Score");
        scoretxt.text = scorecount.ToString();
    
        // Saved every frame, so the index chosen last is the one stored.
        PlayerPrefs.SetInt("setTexture", textureNo);

    }

    public void buy()
    {
        playbtn.SetActive(true);
        buyy.SetActive(false);
        BuyPnl.SetActive(false);
        PlayerPrefs.SetInt(playerData[p].playerTexture[textureNo].name, 1);
        // buy itself does not check funds; openbuyy does. Example: a score of 1500 and a price of
        // 1000 leave 500.
        scorecount = scorecount - playerData[p].prices[textureNo];
        PlayerPrefs.SetInt("Score", scorecount);

    }
    public void play()
    {
        SceneManager.LoadScene("Loading");
    }

    public void openbuyy()
    {
        // With enough score the purchase goes through; otherwise the video offer opens in place of
        // the buy panel.
        if (scorecount >= playerData[p].prices[textureNo])
            buy();
        else
        {
            watchVideoPanel.SetActive(true);
            BuyPnl.SetActive(false);
        }
    }
    public void close()
    {
        buyy.SetActive(true);
       playbtn.SetActive(false);
    }
    public void getCoins()
    {
        watchVideoPanel.SetActive(true);
    }
    public void ifVideoNotWatched()
    {
        buyy.SetActive(true);
        playbtn.SetActive(false);
    }
    public void watchVideo()
    {
        // As InAppPurchase does, the completed rewarded video pays through ifVideoWatched.
        ConsoliAds.onRewardedVideoAdCompletedEvent += ifVideoWatched;
        ConsoliAds.Instance.LoadRewarded(3);
        ConsoliAds.Instance.ShowRewardedVideo(3);
    }
    void ifVideoWatched()
    {
        // Removing the handler first means one subscription pays only once.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= ifVideoWatched;
        buyy.SetActive(true);
        playbtn.SetActive(false);
        watchVideoPanel.SetActive(false);
        // Example: a score of 200 becomes 1200 and is saved right away.
        scorecount = scorecount + 1000;
        PlayerPrefs.SetInt("Score", scorecount);
    }


    public void NowatchVideo()
    {
        watchVideoPanel.SetActive(false);
        buyy.SetActive(true);
       playbtn.SetActive(false);
        
    }
    public void GotoHome()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void openBuyPnl()
    {
        BuyPnl.SetActive(true);
    }
    public void BuyLater()
    {
        BuyPnl.SetActive(false);
        buyy.SetActive(true);
    }
    public void ChooseTexture(int x)
    {
        textureNo = x;
        playerData[p].PlayerBody.materials[0].mainTexture = playerData[p].playerHairTexture[textureNo];
        playerData[p].PlayerBody.materials[1].mainTexture = playerData[p].playerTexture[textureNo];
        Playerprice.text = playerData[p].prices[textureNo].ToString();
        // 0 means not owned, so buy shows and play hides; 1 does the opposite. Any other stored
        // value leaves both buttons as they were.
        if (PlayerPrefs.GetInt(playerData[p].playerTexture[textureNo].name) == 0)
        {
            buyy.SetActive(true);
            playbtn.SetActive(false);
        }
        if (PlayerPrefs.GetInt(playerData[p].playerTexture[textureNo].name) == 1)
        {
            buyy.SetActive(false);
            playbtn.SetActive(true);
        }
    }
    public void GoToLevelSelection()
    {
        SceneManager.LoadScene("LevelSelection");
    }

}
