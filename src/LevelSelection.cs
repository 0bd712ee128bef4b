using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level buttons of the older quest mode. Levels are one-based, as QuestManager reads them.
/// </summary>
public class LevelSelection : MonoBehaviour
{
    public void SelectLevel(int level)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        SceneManager.LoadScene("GamePlayQuest");
    }
}
