using UnityEngine;

public class TiaoKuan : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Once "tongyi" is 1 the panel hides on every start, until PlayerPrefs.DeleteAll after
        // level "100" clears it.
        if (PlayerPrefs.GetInt("tongyi") == 1)
        {
            gameObject.SetActive(false);
        }


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenYinSi()
    {
        Application.OpenURL("http://203.0.113.10:8001/privacy/privacy_game.html");
    }

    public void OpenYongHu()
    {
        Application.OpenURL("http://203.0.113.10:8001/privacy/user_agreement_game.html");
    }

    public void TongYi()
    {
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("tongyi", 1);
    }

    /// <summary>
    /// Nothing is stored, so the panel shows again on the next launch.
    /// </summary>
    public void BuTongYi()
    {
        Application.Quit();
    }



}
