/*
 * Loading screen. The saved "Quest" picks the scene: below 12 is Jungle, 12 to 14 is Desert, and
 * higher is Snow. A coroutine starts an async load after 0.1 seconds with activation held back,
 * while Update fills the bar and allows activation once it is full and the load exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class loading : MonoBehaviour
{
    public float speed = 200f;
    public Image fillImage;
    AsyncOperation async;
    int t;

    string levelToLoad = "Jungle";


    void Start()
    {
        // The coroutine waits 0.1 seconds before reading levelToLoad, so the choice made below is
        // already set when the load begins.
        StartCoroutine(iSceneActivation());

        int q = PlayerPrefs.GetInt("Quest", 0);
        if (q < 12)

            levelToLoad = "Jungle";
        else if (q >= 12 && q < 15)
            levelToLoad = "Desert";
        else
            levelToLoad = "Snow";
    }


    void Update()
    {
        if (fillImage.fillAmount < 1)
        {
            // fillAmount grows by speed per second. At 60 fps with speed 200, one frame adds about
            // 3.3, so the bar is full after the first frame because Image clamps it to 1.
            fillImage.fillAmount = fillImage.fillAmount + Time.deltaTime * speed;
        }
        else if (fillImage.fillAmount >= 1 && async != null)
        {
            async.allowSceneActivation = true;
        }

    }

    IEnumerator iSceneActivation()
    {
        yield return new WaitForSeconds(0.1f);

        async = SceneManager.LoadSceneAsync(levelToLoad);
        async.allowSceneActivation = false;
    }


}
