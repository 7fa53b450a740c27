/*
 * Bridges Unity to the Android activity for ads and quitting, calling methods by name on the
 * current UnityPlayer activity. One instance survives scene loads. Start registers ad slots for
 * the build's symbol, and AdShowRequest_Unity turns a request type and slot ID into an activity
 * call, with PlayerPrefs counters limiting how often interstitials appear. Update handles the back
 * key, and the public on* methods take messages sent back to this object, two of them finishing a
 * level skip started by MenusManager. Off Android, the calls only log or do nothing.
 */
using UnityEngine;

/// <summary>
/// SDK管理脚本
/// </summary>
public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Selects which ad slots Start registers and how the back key, quitting and request types 4
    /// and 7 behave; a value matching no branch registers no ads.
    /// </summary>
    public string symbol= "VIVO";
    /// <summary>
    /// The activity is captured in Start; ShowToast and the toast callbacks use it, so they need
    /// Start to have run on Android.
    /// </summary>
    private AndroidJavaObject ao;

    private static SDKManager instance;
    private string[] adnum_1 = new string[4];
    private string[] adnum_2 = new string[4];

    public static SDKManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SDKManager();                      //保证在其他类当中可以实例化本类
        }
        return instance;
    }

    void Awake()
    {
        // Gives the object a fixed name whatever the scene called it, so anything addressing it by
        // name finds it.
        this.gameObject.name = "SDKManager";
        // A second copy, such as one in scene 0 when that scene loads again, is destroyed so the
        // surviving instance keeps handling the SDK.
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject); //这个保证切换场景时，上述脚本依然掌管SDK接口
            instance = this;                    //保证在其他类当中可以实例化本类
        }
    }

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                ao = jc.GetStatic<AndroidJavaObject>("currentActivity");
                // Each branch registers slots by activity method name. The fourth argument is the
                // slot number later passed as ID to AdShowRequest_Unity, for example 1001 for the
                // interstitial that type 3 shows. Most branches then show the banner after 1.5
                // seconds.
                if (symbol == "OPPO")
                {
                    InitializeAds("UInitInterstitialAd", ao, "<OPPO_AD_ID_1>", "<OPPO_OPEN_ID_1>", 2001, 2);
                    InitializeAds("UInitInterstitialAd", ao, "<OPPO_AD_ID_2>", "<OPPO_OPEN_ID_2>", 1001, 2);
                    InitializeAds("UInitReward", ao, "<OPPO_AD_ID_3>", "<OPPO_OPEN_ID_3>", 3001, 2);
                    InitializeAds("UInitBanner", ao, "<OPPO_AD_ID_4>", "<OPPO_OPEN_ID_4>", 1, 2);
                    Invoke("ShowB", 1.5f);
                }
                else if (symbol == "VIVO")
                {
                    InitializeAds("UInitInterstitialAd", ao, "<VIVO_AD_ID_1>", "<VIVO_OPEN_ID_1>", 1001, 2);
                    InitializeAds("UInitInterstitialAd", ao, "<VIVO_AD_ID_2>", "<VIVO_OPEN_ID_2>", 2001, 2);
                }
                else if (symbol == "瞬玩")
                {
                    InitializeAds("UInitFullScreenVideo", ao, "<SHUNWAN_AD_ID_1>", "<SHUNWAN_AD_ID_1>", 2001, 2);
                    InitializeAds("UInitInterstitialAd", ao, "<SHUNWAN_AD_ID_2>", "<SHUNWAN_AD_ID_2>", 1001, 2);
                    InitializeAds("UInitReward", ao, "<SHUNWAN_AD_ID_3>", "<SHUNWAN_AD_ID_3>", 3001, 2);
                    InitializeAds("UInitBanner", ao, "<SHUNWAN_AD_ID_4>", "<SHUNWAN_AD_ID_4>", 1, 2);
                    Invoke("ShowB", 1.5f);
                }
                else if (symbol == "YYH")
                {
                    InitializeAds("UInitFullScreenVideo", ao, "<YYH_AD_ID_1>", "<YYH_AD_ID_1>", 2001, 2);
                    InitializeAds("UInitInterstitialAd", ao, "<YYH_AD_ID_2>", "<YYH_AD_ID_2>", 1001, 2);
                    InitializeAds("UInitReward", ao, "<YYH_AD_ID_3>", "<YYH_AD_ID_3>", 3001, 2);
                    InitializeAds("UInitBanner", ao, "<YYH_AD_ID_4>", "<YYH_AD_ID_4>", 1, 2);
                    Invoke("ShowB", 1.5f);
                }
                else if (symbol == "7723")
                {
                    InitializeAds("UInitFullScreenVideo", ao, "<7723_AD_ID_1>", "<7723_AD_ID_1>", 2001, 2);
                    InitializeAds("UInitInterstitialAd", ao, "<7723_AD_ID_2>", "<7723_AD_ID_2>", 1001, 2);
                    InitializeAds("UInitReward", ao, "<7723_AD_ID_3>", "<7723_AD_ID_3>", 3001, 2);
                    InitializeAds("UInitBanner", ao, "<7723_AD_ID_4>", "<7723_AD_ID_4>", 1, 2);
                    Invoke("ShowB", 1.5f);
                }
                else if (symbol == "7723-分")
                {
                    InitializeAds("UInitFullScreenVideo", ao, "<7723_FEN_AD_ID_1>", "<7723_FEN_AD_ID_1>", 2001, 2);
                    InitializeAds("UInitInterstitialAd", ao, "<7723_FEN_AD_ID_2>", "<7723_FEN_AD_ID_2>", 1001, 2);
                    InitializeAds("UInitReward", ao, "<7723_FEN_AD_ID_3>", "<7723_FEN_AD_ID_3>", 3001, 2);
                    InitializeAds("UInitBanner", ao, "<7723_FEN_AD_ID_4>", "<7723_FEN_AD_ID_4>", 1, 2);
                    Invoke("ShowB", 1.5f);
                }
                else if (symbol == "海信")
                {
                    InitializeAds("UInitFullScreenVideo", ao, "<HISENSE_AD_ID_1>", "<HISENSE_AD_ID_1>", 2001, 2);
                    InitializeAds("UInitInterstitialAd", ao, "<HISENSE_AD_ID_2>", "<HISENSE_AD_ID_2>", 1001, 2);
                    InitializeAds("UInitReward", ao, "<HISENSE_AD_ID_3>", "<HISENSE_AD_ID_3>", 3001, 2);
                    InitializeAds("UInitBanner", ao, "<HISENSE_AD_ID_4>", "<HISENSE_AD_ID_4>", 1, 2);
                    Invoke("ShowB", 1.5f);
                }
            }
        }
    }
 
    public float backButtonCooldown;
    private float backButtonTimer = 0f;
    private bool backButtonPressed = false;
    void Update()
    {
        // 监听点击返回键盘请求事件
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The listed symbols leave quitting to the activity through Quit_Unity. Every other
            // symbol needs two presses within backButtonCooldown seconds: the first sets
            // backButtonPressed and shows a toast, and the second quits.
            if (symbol == "OPPO"|| symbol == "VIVO" || symbol == "爱奇艺" || symbol == "LENOVO" || symbol == "美图")
            {
                Quit_Unity();
            }
            else
            {
                if (backButtonPressed)
                {
                    // 如果已按过返回键盘一次，之后等间隙时间没有再次按返回键盘，则退出游戏
                    Debug.Log("OTHER第二次点击退出");
                    Application.Quit();
                }
                else
                {
                    // 如果从未按过返回键盘，则提示一次，同时为接下来的连按做间隔计时
                    Debug.Log("OTHER第一次点击退出");
                    backButtonPressed = true;
                    backButtonTimer = 0;

                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass makeToast = new AndroidJavaClass("android.widget.Toast");
                        // Android toasts must be created on the UI thread, so the toast is posted
                        // with runOnUiThread instead of being made from Unity's thread.
                        ao.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                        {
                            makeToast.CallStatic<AndroidJavaObject>("makeText", ao, "再按一次退出", makeToast.GetStatic<int>("LENGTH_SHORT")).Call("show");
                        }));
                    }
                }
            }
        }

        // 如果已经按过返回键盘一次，则计时
        if (backButtonTimer < backButtonCooldown)
        {
            // The timer counts up from 0 after a first press and is clamped at the cooldown. With
            // a cooldown of 2, a second press 1.5 seconds later still quits, while one at 2.5
            // seconds only shows the toast again. With a cooldown of 0 this block never runs and
            // the flag is never cleared.
            backButtonTimer += Time.deltaTime;
            // 如果间隙时间过了，则重置按键状态
            if (backButtonTimer >= backButtonCooldown)
            {
                backButtonTimer = backButtonCooldown;
                backButtonPressed = false;
            }
        }

    }

    /// <summary>
    /// Start calls this by name through Invoke, so renaming it stops the delayed banner;
    /// MenusManager.Start also calls it in every scene that has one.
    /// </summary>
    public void ShowB()
    {
        GetInstance().AdShowRequest_Unity(1, 1);
        Debug.LogError("ShowB");
    }

    private void InitializeAds(string Method, AndroidJavaObject ao, string adId, string openId,int gravity, int limit)
    {
        // The activity is also passed as the first argument, followed by the ids, the slot number
        // and the limit.
        ao.Call(Method, ao, adId, openId, gravity, limit);
    }

    /// <summary>
    /// Makes the same call with several ad ids passed as a Java string array.
    /// </summary>
    private void InitializeAds(string Method, AndroidJavaObject ao, string[] adId, string openId, int gravity, int limit)
    {
        ao.Call(Method, ao, adId, openId, gravity, limit);
    }



    public void ShowToast(string msg = "")
    {
        // Relies on ao from Start; while ao is null, as before Start or off Android, this throws
        // NullReferenceException.
        ao.Call("showToast", msg);
    }

    public void showAd(int ID = 0)
    {
        string pcode = ao.Call<string>("getChannel");
        if (pcode == "oppo")
        {

        }
        else if (pcode == "vivo")
        {

        }
        else if (pcode == "4399")
        {

        }
    }

    // 激励广告=5 插屏广告=3 Banner广告=1=>隐藏2 原生插屏=6 全屏视频=4
    public void AdShowRequest_Unity(ushort Type, int ID = 0)
    {
        Debug.Log("调用广告了     " + Type + "   " + ID);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Looks up the current activity on every call instead of using ao, so requests work
            // even if Start has not stored it; off Android nothing is shown.
            using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (null != jo)
                {
                    if (Type == 1)//banner
                    {
                        jo.Call("UShowBanner");
                    }
                    else if (Type == 2)//隐藏banner
                    {
                        jo.Call("UCloseBanner");
                    }
                    else if (Type == 3)//插屏
                    {
                        // Type 3 shows on every third request. A stored counter of 0 shows and is
                        // set to 3, and the decrement below leaves 2, so 2 and 1 count down and
                        // the next 0 shows again. A fresh install reads 0, so the first request
                        // shows.
                        if (PlayerPrefs.GetInt("插屏") == 0)
                        {
                            Debug.Log("执行插屏   " + ID);
                            jo.Call("UShowInterstitialAd", ID);
                            PlayerPrefs.SetInt("插屏", 3);
                        }
                        PlayerPrefs.SetInt("插屏", PlayerPrefs.GetInt("插屏") - 1);
                    }
                    else if (Type == 4)//胜利结算全屏
                    {
                        if (symbol == "OPPO")
                        {
                            // This symbol uses the same every-third-request counter as type 3,
                            // under its own key.
                            if (PlayerPrefs.GetInt("OPPO结算") == 0)
                            {
                                jo.Call("UShowInterstitialAd", ID);
                                PlayerPrefs.SetInt("OPPO结算", 3);
                            }
                            PlayerPrefs.SetInt("OPPO结算", PlayerPrefs.GetInt("OPPO结算") - 1);
                        }
                        else
                        {
                            // Counter trace from a fresh 0: call 1 shows slot 1001 and leaves -1;
                            // call 2 shows 1001, sets 5 and leaves 4; call 3 shows slot ID and
                            // leaves 3; calls 4 and 5 count down to 1; call 6 shows and leaves 3
                            // again. After the first three requests, every third one shows, until
                            // MenusManager's DeleteAll resets the key.
                            if (PlayerPrefs.GetInt("结算") == 0)
                            {
                                jo.Call("UShowInterstitialAd", 1001);
                            }
                            else if (PlayerPrefs.GetInt("结算") == -1)
                            {
                                jo.Call("UShowInterstitialAd", 1001);
                                PlayerPrefs.SetInt("结算", 5);
                            }
                            else if (PlayerPrefs.GetInt("结算") == 4 || PlayerPrefs.GetInt("结算") == 1)
                            {
                                // VIVO initialises slot 2001 as an interstitial, so it shows one there.
                                jo.Call(symbol == "VIVO" ? "UShowInterstitialAd" : "UShowFullScreenVideo", ID);
                                PlayerPrefs.SetInt("结算", 4);
                            }
                            PlayerPrefs.SetInt("结算", PlayerPrefs.GetInt("结算") - 1);
                        }
                    }
                    else if (Type == 5)//激励视频
                    {
                        Debug.Log("执行激励视频：" + ID);
                        jo.Call("UShowReward", ID);
                    }
                    else if (Type == 6)//原生插屏
                    {
                        Debug.Log("执行原生插屏：" + ID);
                        jo.Call("UShowNativeInterstitialAd", ID);
                    }
                    else if (Type == 7)//一对多原生插屏
                    {
                        // Type 7 acts only for the two symbols tested here; others ignore it.
                        if (symbol == "OPPO")
                        {
                            Debug.Log("执行一对多原生插屏：" + ID);
                            jo.Call("UShowMultipleNativeInterstitialAd", ID);
                        }
                        else if(symbol == "VIVO")
                        {
                            Debug.Log("执行插屏   " + ID);
                            jo.Call("UShowInterstitialAd", ID);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works only on Android. For one symbol, the activity's UBackPressed answer comes first, and
    /// true ends the call without quitting; otherwise UQuitGame is called.
    /// </summary>
    public void Quit_Unity()//退出游戏。
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (null != jo)
                {
                    if (symbol == "VIVO" )
                    {
                        bool isExit = jo.Call<bool>("UBackPressed", jo);
                        Debug.Log("这里是测试代码Quit_Unity中isExit的值为：" + isExit);
                        if (isExit)
                        {
                            return;
                        }
                    }
                    jo.Call("UQuitGame", jo);
                }
            }
        }
    }

    public void onAdReady(System.Object obj)
    {
        // The lifecycle callbacks take the message object and only log it, except failure and
        // click, which finish a pending skip.
        print("WD_LOG--onAdReady--obj:" + obj);
    }

    //广告关闭回调
    public void onAdClose(System.Object obj)
    {
        print("WD_LOG--onAdClose--obj:" + obj);
    }
    //广告显示回调
    public void onAdShow(System.Object obj)
    {
        print("WD_LOG--onAdShow--obj:" + obj);
    }
    //广告出错回调
    public void onAdFailed(System.Object obj)
    {
        // A failed ad while a skip is pending shows a toast through ao and clears the flag, so a
        // later click cannot still advance the level.
        if (PlayerPrefs.GetInt("跳过") == 1)
        {
            AndroidJavaClass makeToast = new AndroidJavaClass("android.widget.Toast");
            ao.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                makeToast.CallStatic<AndroidJavaObject>("makeText", ao, "广告未准备好，请稍后再试！", makeToast.GetStatic<int>("LENGTH_SHORT")).Call("show");
            }));
            PlayerPrefs.SetInt("跳过", 0);
        }

        print("WD_LOG--onAdFailed--obj:" + obj);
    }
    //点击广告回调
    public void onAdClick(System.Object obj)
    {
        print("WD_LOG--onAdClick--obj:" + obj);
        if (PlayerPrefs.GetInt("跳过") == 1)
        {
            // Depends on a scene object named "Menus Manager" carrying MenusManager; NextLevel2 is
            // used so advancing does not request another interstitial.
            GameObject.Find("Menus Manager").GetComponent<MenusManager>().NextLevel2();
            PlayerPrefs.SetInt("跳过", 0);
        }
    }
    //信息通知回调
    public void onShowMsg(object obj)
    {

    }

}
