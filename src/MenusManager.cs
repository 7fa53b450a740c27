/*
 * Holds the menu button handlers and level flow: loading the next or saved level, reloading,
 * skipping via a rewarded ad, and the sound toggle. Progress lives in PlayerPrefs, with LastLevel
 * holding the scene name to resume and soundindex the mute state. Most buttons request an ad from
 * SDKManager before acting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenusManager : MonoBehaviour
{
    public string nextLevel;
    public Text LevelText;

    [Header("Sound")]
    public Sprite TurnOn;
    public Sprite TurnOff;
    public GameObject SoundButton;
    int soundIndex;

    public GameObject title;
    static bool Loded;

    void Start()
    {
        SDKManager.GetInstance().ShowB();
      
            // nextLevel must be an integer string: "5" shows level 4, and a non-numeric value
            // makes int.Parse throw.
            int shownLevel = int.Parse(nextLevel) - 1;
            LevelText.text = "关卡  " + shownLevel;
       
    }

    public void StartGame()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(3, 1001);
        Debug.LogError(PlayerPrefs.GetString("LastLevel"));
        if (PlayerPrefs.GetString("LastLevel") == "")
        {
            title.SetActive(false);
        }

        // Loded is static, so the jump to the saved level happens only on the first StartGame of
        // the app run and not again after later scene loads.
        if (!Loded)
        {
            Loded = true;

            string lastLevel = PlayerPrefs.GetString("LastLevel");
            // A first run has no saved level and stays in this scene.
            if (lastLevel != "")
            {
                SceneManager.LoadScene(lastLevel);
            }
        }
    }

    private void Update()
    {
        // Re-read every frame, so a change made by Sound shows on the next frame; only the
        // GameManager's AudioSource volume is set.
        soundIndex = PlayerPrefs.GetInt("soundindex");

        var gm = FindObjectOfType<GameManager>();
        if (soundIndex == 0)
        {
            gm.gameObject.GetComponent<AudioSource>().volume = 0.5f;
            SoundButton.transform.GetChild(1).gameObject.GetComponent<Image>().sprite = TurnOn;
        }
        else if (soundIndex == 1)
        {
            gm.gameObject.GetComponent<AudioSource>().volume = 0;
            SoundButton.transform.GetChild(1).gameObject.GetComponent<Image>().sprite = TurnOff;
        }
    }

    public void NextLevel()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(3, 1001);
        if (SceneManager.GetActiveScene().name == "100")
        {
            // Clearing all keys also resets LastLevel, soundindex, the ad counters and the
            // agreement flag, so the game restarts from scene 0 as on a first run.
            PlayerPrefs.DeleteAll();
            SceneManager.LoadScene(0);
        }
        else
        {
            // FullCupsCount is static and outlives the scene, so it is cleared before loading.
            CupsManager.FullCupsCount = 0;
            SceneManager.LoadScene(nextLevel);
            PlayerPrefs.SetString("LastLevel", nextLevel);
        }
    }

    /// <summary>
    /// Does the same as NextLevel but without the ad request. SDKManager calls it when a
    /// rewarded-ad click arrives while the skip flag is set.
    /// </summary>
    public void NextLevel2()
    {
        if (SceneManager.GetActiveScene().name == "100")
        {
            PlayerPrefs.DeleteAll();
            SceneManager.LoadScene(0);
        }
        else
        {
            CupsManager.FullCupsCount = 0;
            SceneManager.LoadScene(nextLevel);
            PlayerPrefs.SetString("LastLevel", nextLevel);
        }
    }

    public void ReloadLevel()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(3, 1001);
        CupsManager.FullCupsCount = 0;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
    }

    public void SkipLevel()
    {
        // Sets the flag that SDKManager's ad callbacks read: a click on the rewarded ad advances
        // the level and a failure shows a toast, and both clear the flag.
        PlayerPrefs.SetInt("跳过", 1);
        SDKManager.GetInstance().AdShowRequest_Unity(5, 3001);
    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void MoreGames()
    {
        Application.OpenURL("market://search?q=pub:" + Application.companyName);
    }

    public void Sound()
    {
        if (soundIndex == 0) //if sound is on
        {
            soundIndex = 1;
            PlayerPrefs.SetInt("soundindex", soundIndex);
        }
        //else if sound is off
        else if (soundIndex == 1)
        {
            soundIndex = 0;
            PlayerPrefs.SetInt("soundindex", soundIndex);
        }
    }

}
