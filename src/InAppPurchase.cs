/*
 * Runs the shop screen for player skins and antlers, with a score total kept in PlayerPrefs as the
 * currency. Each item's owned flag is a PlayerPrefs int keyed by its material or item name, and
 * the first entry of each list is marked owned at Start. Update reloads the total, shows the price
 * of whatever Buy_Yes would buy, and swaps Buy for Play once the current skin and antler are both
 * owned. Rewarded videos add a bonus to the total, and PlayLevel stores the chosen indices for the
 * level.
 */
using UnityEngine;
using MalbersAnimations.Utilities;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class InAppPurchase : MonoBehaviour
{
  [System.Serializable]
    public class Skin
    {
        public Material mat;
        public int skinPrice;
    }
    public Skin[] skins = new Skin[2];

    [System.Serializable]
    public class Antler
    {
        public GameObject item;
        public int antlerPrice;
    }

    public Antler[] antlers;

    public GameObject player;
    public SkinnedMeshRenderer playerMesh;

    private int _isSkinPurchased;
    private int isAntlerPurchased;

    private int _skinIndex;
    private int _antlerIndex;
    private int _totalScore;

    [Header("GUI")]
    [Space(10)]
    public GameObject BuyButton;

    [Header("GUI")]
    [Space(10)]
    public GameObject PlayButton, BuyCanvas, WatchAgain;

    public AudioClip Sound_Touch;


    public Text Text_Price;

    public Text Text_Cash;

    public int VidoeWatchBonus = 500;
    private bool skinIAP;
    public string levelToLoad = "MainScene";

    public UnityEvent SkinIAP, AntlerIAP ,WatchVideoAgain, WatchAgainClose;

    void Start()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
        Time.timeScale = 1;

         _skinIndex = 0;
        _antlerIndex = 0;
        // Index 0 of each list is the free default, so it is marked owned on every Start. This
        // also means both lists need at least one entry.
        PlayerPrefs.SetInt(skins[_skinIndex].mat.name, 1);
        PlayerPrefs.SetInt(antlers[_antlerIndex].item.name, 1);
        // GetInt returns 0 when TotalScore has never been saved, so a new player starts with 0.
        _totalScore = PlayerPrefs.GetInt("TotalScore");

        Text_Cash.text = _totalScore.ToString();

        skinIAP = true;

        WatchAgain.SetActive(false);
    }
  
    void Update()
    {
        // Read every frame, so changes from Buy_Yes or the video reward show without extra calls.
        _totalScore = PlayerPrefs.GetInt("TotalScore");
        Text_Cash.text = _totalScore.ToString();

        // The price shown is that of the item Buy_Yes would buy. The flags are read here as well,
        // since the fields below still hold last frame's items.
        if (PlayerPrefs.GetInt(antlers[_antlerIndex].item.name) != 0 || skinIAP && PlayerPrefs.GetInt(skins[_skinIndex].mat.name) == 0)
        {
            Text_Price.text = skins[_skinIndex].skinPrice.ToString();
        }
        else
        {
            Text_Price.text = antlers[_antlerIndex].antlerPrice.ToString();
        }

        // These flags are what Buy_Yes reads, so it acts on the items as they stood at the last
        // Update.
        _isSkinPurchased = PlayerPrefs.GetInt(skins[_skinIndex].mat.name);
        isAntlerPurchased = PlayerPrefs.GetInt(antlers[_antlerIndex].item.name);

        // Buy shows while either the current skin or the current antler is unowned. For example,
        // an owned skin with an unowned antler still shows Buy.
        if (_isSkinPurchased == 0 || isAntlerPurchased == 0)
        {
            BuyButton.SetActive(true);
            PlayButton.SetActive(false);
        }
        else
        {
            BuyButton.SetActive(false);
            PlayButton.SetActive(true);
            Text_Price.text = "Owned";
        }
    }

    void OnDestroy()
    {
        // The event is static, so a shop that is gone must not be paid again.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
    }

    public void PlaySound()
    {
        GlobalAudioPlayer.audioPlayer.playSFX("ButtonSound");
    }


    /// <summary>
    /// Chooses which list Next and Prev act on. Buy_Yes and the price label take this list's item
    /// unless it is already owned.
    /// </summary>
    public void SkinOrAntler(bool isSkinSelected)
    {
        PlaySound();
        skinIAP = isSkinSelected;
        if (isSkinSelected)
        {
            SkinIAP.Invoke();
        }
        else
        {
            AntlerIAP.Invoke();
        }
    }

    public void Next()
    {
        PlaySound();
        if (skinIAP)
        {
            _skinIndex++;

            // Wraps past the end back to 0. With 3 skins, index 2 goes to 0.
            if (_skinIndex > skins.Length - 1)
            {
                _skinIndex = 0;
            }


            // Previews the skin on the player at once, whether it is owned or not.
            playerMesh.material = skins[_skinIndex].mat;
        }
        else
        {
            _antlerIndex++;

            if (_antlerIndex > antlers.Length - 1)
            {
                _antlerIndex = 0;
            }

            // Passes 1, not _antlerIndex, so which antler shows is left to ActiveMeshes.
            player.GetComponent<ActiveMeshes>().ChangeMesh(1);
        }
    }

    public void Prev()
    {
        PlaySound();
        if (skinIAP)
        {
            _skinIndex--;

            if (_skinIndex < 0)
            {
                // Wraps below 0 to the last entry. With 3 skins, index 0 goes to 2.
                _skinIndex = skins.Length - 1;
            }

            playerMesh.material = skins[_skinIndex].mat;
        }
        else
        {
            _antlerIndex--;

            if (_antlerIndex < 0)
            {
                _antlerIndex = antlers.Length - 1;
            }

            player.GetComponent<ActiveMeshes>().ChangeMesh(1, false);
        }
    }

    public void Buy()
    {
        PlaySound();
        // Opens the confirm dialog, which Buy_Yes or Buy_No then closes.
        BuyCanvas.SetActive(true);
        BuyButton.SetActive(false);

    }

    public void Buy_Yes()
    {
        PlaySound();
        _totalScore = PlayerPrefs.GetInt("TotalScore");

        // Buy also shows when only the other tab's item is unowned, and then that item is bought.
        if (isAntlerPurchased != 0 || skinIAP && _isSkinPurchased == 0)
        {
            // The price is taken from the total just read above, then the item's flag is set to 1.
            // A total below the price buys nothing.
            if (_totalScore >= skins[_skinIndex].skinPrice)
            {
                PlayerPrefs.SetInt("TotalScore", _totalScore - skins[_skinIndex].skinPrice);
                PlayerPrefs.SetInt(skins[_skinIndex].mat.name, 1);
            }

        }
        else if (_totalScore >= antlers[_antlerIndex].antlerPrice)
        {
            // Otherwise the current antler is bought under the same rule. A total of 800 with a
            // price of 500 leaves 300 and marks the antler owned.
            PlayerPrefs.SetInt("TotalScore", _totalScore - antlers[_antlerIndex].antlerPrice);
            PlayerPrefs.SetInt(antlers[_antlerIndex].item.name, 1);
        }

        // Re-read so the label shows the saved total whether or not anything was bought.
        _totalScore = PlayerPrefs.GetInt("TotalScore");

        Text_Cash.text = _totalScore.ToString();
        BuyCanvas.SetActive(false);
    }

    public void Buy_No()
    {
        PlaySound();
        BuyCanvas.SetActive(false);
    }

    public void WatchVideo_Yes()
    {
        PlaySound();
        // Loads and shows rewarded placement 3. The bonus is paid later in
        // onRewardedVideoCompleted, not here.
        ConsoliAds.Instance.LoadRewarded(3);
        ConsoliAds.Instance.ShowRewardedVideo(3);
    }

    public void PlayLevel()
    {
        PlaySound();
        // LoadScene takes effect only after this frame, so the two PlayerPrefs writes below still
        // run and are kept for the level.
        SceneManager.LoadScene(levelToLoad);
        PlayerPrefs.SetInt("Skin", _skinIndex);
        PlayerPrefs.SetInt("Antler", _antlerIndex);
        print(_skinIndex);
    }



    public void HomeButton()
    {
        PlaySound();
        SceneManager.LoadScene("MainMenu");
    }

    public void onRewardedVideoCompleted()
    {
        _totalScore = PlayerPrefs.GetInt("TotalScore");
        // Adds VidoeWatchBonus to the saved total. With the default of 500, a total of 1200
        // becomes 1700.
        PlayerPrefs.SetInt("TotalScore", _totalScore + VidoeWatchBonus);

        _totalScore = PlayerPrefs.GetInt("TotalScore");

        Text_Cash.text = _totalScore.ToString();

        // Offers another video and fires WatchVideoAgain for listeners set in the Inspector.
        WatchAgain.SetActive(true);

        WatchVideoAgain.Invoke();
    }

    public void CloseWatchAgain()
    {
        PlaySound();
        WatchAgain.SetActive(false);
        WatchAgainClose.Invoke();
    }

    public void ifVideoNotWatched()
    {
        
    }


    /// <summary>
    /// Shows the zone only if it is ready, and otherwise does nothing. Results go to
    /// AdCallbackhanler.
    /// </summary>
    public void ShowAd(string zone = "rewardedVideo")
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhanler;
        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    void AdCallbackhanler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                ifVideoNotWatched();
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                ifVideoNotWatched();
                break;
        }
    }
}
