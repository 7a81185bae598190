/*
 * Bridges Unity and the Android activity. Outgoing requests go through PozoviEclipse or
 * PozoviEclipseInt, which call a named Java method on UnityPlayer.currentActivity with one
 * argument. Public methods taking a string receive results such as ad availability, installed
 * apps, prices and purchases. They route each result by the active scene's build index: in scene 0
 * to the "Initialize" or "ShopScreen" object, otherwise mostly to "_GameCore", using SendMessage.
 * Static flags hold state between calls: social actions leave a pending reward that is paid on the
 * next app resume, inappOn spans BuyCoins to InAppFinished, and _time throttles ReklameCollect.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using UnityEngine.UI;

public class Communication : MonoBehaviour
{
    /// <summary>
    /// Shared instance, assigned in Awake to the first Communication that wakes.
    /// </summary>
    public static Communication kom;
    /// <summary>
    /// While false, PozoviEclipse and PozoviEclipseInt forward every request to Java; setting it
    /// true turns all native calls into no-ops.
    /// </summary>
    private bool izunity = false;
    /// <summary>
    /// Time.time deadline for ReklameCollect; it is static, so one deadline is shared by every
    /// instance and scene, and starting at 0 lets the first call succeed.
    /// </summary>
    private static float _time = 0;

    #region Public Variables

    public static bool FromSecondScene = false;

    /// <summary>
    /// Written by the Instaliran* methods: true only when the reply equals "ima" exactly, false for
    /// any other string.
    /// </summary>
    public bool ImaFace = false;
    public bool ImaTwitter = false;
    public bool ImaVK = false;
    public bool ImaLine = false;

    /// <summary>
    /// Coins granted through GotFreeCoins by the matching TrueFacebookLiked, TrueTwitterFolowed,
    /// TrueVKFollowed or TrueLineFollowed.
    /// </summary>
    private int koiniZaFacebook = 50;
    private int koiniZaTwitter = 50;
    private int koiniZaVK = 50;
    private int koiniZaLine = 50;

    /// <summary>
    /// Coin amounts looked up by BoughtCoins from the product id string, e.g. "inapp3" grants 2000.
    /// </summary>
    private int inapp1 = 77700;
    private int inapp2 = 5000;
    private int inapp3 = 2000;
    private int inapp4 = 300;

    /// <summary>
    /// Set by BuyCoins and read only by FlurryEventConfDialog to build its event name.
    /// </summary>
    private int inappIndexForFlurryEvent = 0;

    public static string mID = "";

    public static bool rate = false;
    public static bool share = false;
    public static bool privacypolicy = false;
    /// <summary>
    /// Pending social rewards: set by the *Liked or *Followed callbacks and cleared by
    /// OnApplicationPause when it pays them on resume.
    /// </summary>
    private static bool fblike = false;
    private static bool twfollow = false;
    private static bool vkfollow = false;
    private static bool linefollow = false;
    /// <summary>
    /// True from BuyCoins until InAppFinished runs.
    /// </summary>
    public static bool inappOn = false;

    public static bool cameraInPlace = true;
    /// <summary>
    /// Once TestiOSNotification sets this, SetupNotification schedules 10 seconds ahead instead of
    /// at the stored bonus time.
    /// </summary>
    public static bool testNotif = false;
    #endregion

    void Awake()
    {
        // Keeps a single instance: a later copy destroys its whole GameObject, while the
        // registered one stays in kom.
        if (kom == null)
        {
            kom = this;
        }
        else if (kom != this)
        {
            Destroy(gameObject);
        }
    }

    #region Internet Check

    /// <summary>
    /// The argument is ignored; only in scene 0 does it forward Initialize to the "Initialize"
    /// object, exactly as Initialize(string) does.
    /// </summary>
    public void JesteOnline(string s)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("Initialize") != null)
                GameObject.Find("Initialize").SendMessage("Initialize", " ccc ");
        }
    }

    /// <summary>
    /// Scene 0 tells "Initialize" to run NoInternet; every other scene asks "_GameCore" for
    /// NoInternetPopup.
    /// </summary>
    public void NijeOnline(string s)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("Initialize") != null)
                GameObject.Find("Initialize").SendMessage("NoInternet");
        }
        else
        {
            if (GameObject.Find("_GameCore") != null)
                GameObject.Find("_GameCore").SendMessage("NoInternetPopup");
        }
    }

    public void Initialize(string s)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("Initialize") != null)
                GameObject.Find("Initialize").SendMessage("Initialize", " ccc ");
        }
    }

    /// <summary>
    /// Only the exact, case-sensitive "YES" enables the reconnect button; any other string disables
    /// it. Outside scene 0 nothing happens.
    /// </summary>
    public void ReconnectOnline(string s)
    {
        if (s.Equals("YES"))
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
            {
                if (GameObject.Find("ReConnectBtn1") != null)
                    GameObject.Find("ReConnectBtn1").SendMessage("SetButtonActive");
            }
        }
        else
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
            {
                if (GameObject.Find("ReConnectBtn1") != null)
                    GameObject.Find("ReConnectBtn1").SendMessage("SetButtonInactive");
            }
        }
    }

    #endregion

    #region Link Buttons

    public void Rate()
    {
        PozoviEclipse("Rate", "");
    }

    public void Share()
    {
        PozoviEclipse("Share", "");
    }

    public void PrivacyPolicy()
    {
        PozoviEclipse("PrivacyPolicy", "");
    }

    public void RegularUpdate()
    {
        Debug.Log("Regular Update");
    }

    public void CriticalUpdate()
    {
        Debug.Log("Critical Update");
    }

    #endregion

    #region Video Ads

    public void ProveriVideo()
    {
        PozoviEclipse("ProveriVideoReklame", "");
    }

    /// <summary>
    /// "ima" sets videoAdAvailable true and "nema" false; any other string leaves it unchanged, but
    /// the watch button is still refreshed from the current value. Scene 0 uses ShopScreenDialog,
    /// the other scenes ShopScreenMainScene.
    /// </summary>
    public void ProverioVideoReklame(string s)
    {
        if (s.Equals("ima"))
        {
            MobileSettings._MobileSpecificSettings.videoAdAvailable = true;
        }
        else if (s.Equals("nema"))
        {
            MobileSettings._MobileSpecificSettings.videoAdAvailable = false;
        }

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            GameObject ShopScreen = GameObject.Find("ShopScreen");
            if (ShopScreen != null)
            {
                if (MobileSettings._MobileSpecificSettings.videoAdAvailable == true)
                {
                    ShopScreen.GetComponent<ShopScreenDialog>().ActivateWatchButton();
                }
                else
                {
                    ShopScreen.GetComponent<ShopScreenDialog>().DeactivateWatchButton();
                }
            }
        }
        else
        {
            GameObject ShopScreen = GameObject.Find("ShopScreen");
            if (ShopScreen != null)
            {
                if (MobileSettings._MobileSpecificSettings.videoAdAvailable == true)
                {
                    ShopScreen.GetComponent<ShopScreenMainScene>().ActivateWatchButton();
                }
                else
                {
                    ShopScreen.GetComponent<ShopScreenMainScene>().DeactivateWatchButton();
                }
            }
        }
    }

    /// <summary>
    /// Allows one collection per 120 seconds: at Time.time 10 it returns true and moves _time to
    /// 130, and every call before 130 returns false.
    /// </summary>
    public bool ReklameCollect()
    {
        if (_time < Time.time)
        {
            _time = Time.time + 120f;
            return true;
        }
        else return false;
    }
    
    public void Reklame(string s)
    {
        PozoviEclipse("Reklame", s);
    }

    /// <summary>
    /// Marks a video ad as running, shows the first child, keeps "_GameCore" alive in non-zero
    /// scenes, then requests the ad 0.1 s later. Restarting the coroutine by name cancels a pending
    /// request, so of several calls within 0.1 s only the last reaches Java.
    /// </summary>
    public void VideoReklame()
    {
        string novi = "";
        MobileSettings._MobileSpecificSettings.videoAdOn = true;

        // This child is hidden again by TurnOffBCK; the object needs at least one child, or
        // GetChild throws.
        transform.GetChild(0).gameObject.SetActive(true);

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 0)
        {
            if (GameObject.Find("_GameCore") != null)
                GameObject.Find("_GameCore").SendMessage("DispatchKeepAliveSignal");
        }

        StopCoroutine("VideoAdsEnumerator");
        StartCoroutine("VideoAdsEnumerator");
    }

    IEnumerator VideoAdsEnumerator()
    {
        yield return new WaitForSeconds(0.1f);

        PozoviEclipse("VideoReklame", "");
    }

    /// <summary>
    /// Reports a finished video ad to "Initialize" in scene 0, otherwise to "_GameCore"; the
    /// argument is ignored.
    /// </summary>
    public void VideoAdWatched(string s)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("Initialize") != null)
                GameObject.Find("Initialize").SendMessage("VideoAdWatched", "");
        }
        else
        {
            if (GameObject.Find("_GameCore") != null)
                GameObject.Find("_GameCore").SendMessage("VideoAdWatched", "");
        }
    }

    public void TurnOffBCK()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void FacebookLike()
    {
        PozoviEclipse("FacebookLike", "");
    }

    /// <summary>
    /// Only records the pending reward; OnApplicationPause pays it on the next resume.
    /// </summary>
    public void FacebookLiked(string s)
    {
        fblike = true;
    }

    /// <summary>
    /// Stores "FacebookLiked", grants koiniZaFacebook coins, then asks ShopScreen to rearrange
    /// through KrajProvereInstaliranih. The other True* methods follow the same three steps with
    /// their own key and amount.
    /// </summary>
    public void TrueFacebookLiked()
    {
        PlayerPrefs.SetString("FacebookLiked", "da");
        GotFreeCoins(koiniZaFacebook);
        KrajProvereInstaliranih("");
    }

    public void TwitterFollow()
    {
        PozoviEclipse("TwitterFollow", "");
    }

    public void TwitterFollowed(string s)
    {
        twfollow = true;
    }

    public void TrueTwitterFolowed()
    {
        PlayerPrefs.SetString("TwitterFollowed", "da");
        GotFreeCoins(koiniZaTwitter);
        KrajProvereInstaliranih("");
    }

    public void VKFollow()
    {
        PozoviEclipse("VKFollow", "");
    }

    public void VKFollowed(string s)
    {
        vkfollow = true;
    }

    public void TrueVKFollowed()
    {
        PlayerPrefs.SetString("VKFollowed", "da");
        GotFreeCoins(koiniZaVK);
        KrajProvereInstaliranih("");
    }

    public void LineFollow()
    {
        PozoviEclipse("LineFollow", "");
    }

    public void LineFollowed(string s)
    {
        linefollow = true;
    }

    public void TrueLineFollowed()
    {
        PlayerPrefs.SetString("LineFollowed", "da");
        GotFreeCoins(koiniZaLine);
        KrajProvereInstaliranih("");
    }

    public void ProveriNetReconnect()
    {
        PozoviEclipse("ProveriNetReconnect", "");
    }

    #endregion

    #region Others
    public void ProveriNet()
    {
        PozoviEclipse("ProveriNet", "");
    }

    /// <summary>
    /// Fetches the current activity from UnityPlayer and calls the Java method named imeFunkcije
    /// with one string argument. The using blocks release both JNI references after each call.
    /// </summary>
    private void PozoviEclipse(string imeFunkcije, string parametar)
    {
        if (!izunity)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call(imeFunkcije, parametar);
                }
            }
        }
    }

    /// <summary>
    /// Same as PozoviEclipse but passes an int, so the Java method it names must take an integer
    /// parameter.
    /// </summary>
    private void PozoviEclipseInt(string imeFunkcije, int parametar)
    {
        if (!izunity)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call(imeFunkcije, parametar);
                }
            }
        }
    }

    public void InstaliranFace(string s)
    {
        if (s.Equals("ima"))
            ImaFace = true;
        else
            ImaFace = false;
    }

    public void InstaliranTwitter(string s)
    {
        if (s.Equals("ima"))
            ImaTwitter = true;
        else
            ImaTwitter = false;
    }

    public void InstaliranVK(string s)
    {
        if (s.Equals("ima"))
            ImaVK = true;
        else
            ImaVK = false;
    }

    public void InstaliranLine(string s)
    {
        if (s.Equals("ima"))
            ImaLine = true;
        else
            ImaLine = false;
    }

    public void ProveriInstaliraneIzIgre()
    {
        PozoviEclipse("ProveriInstaliraneIzIgre", "");
    }

    /// <summary>
    /// Scenes 0 and 1 both send ArrangeDialog to ShopScreen; any other build index does nothing,
    /// and the argument is ignored.
    /// </summary>
    public void KrajProvereInstaliranih(string s)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("ShopScreen") != null)
                GameObject.Find("ShopScreen").SendMessage("ArrangeDialog");
        }
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (GameObject.Find("ShopScreen") != null)
                GameObject.Find("ShopScreen").SendMessage("ArrangeDialog");
        }
    }

    #endregion

    #region Inapp Purchase
    /// <summary>
    /// Only records the product index and purchase state; it makes no native call itself.
    /// </summary>
    public void BuyCoins(int index)
    {
        inappIndexForFlurryEvent = index;
        inappOn = true;
    }

    /// <summary>
    /// Clears inappOn, then calls Reconnect, which only acts in scene 1.
    /// </summary>
    public void InAppFinished(string s)
    {
        inappOn = false;
        Reconnect();
    }

    /// <summary>
    /// Maps the product id to a coin amount; an unknown id leaves amount 0, and that 0 is still
    /// sent. The event name for "inapp3" with no stored balance is
    /// "shop_inapp3_bought_coins_balanceA".
    /// </summary>
    public void BoughtCoins(string s)
    {
        int amount = 0;
        if (s.Equals("inapp1"))
            amount = inapp1;
        else if (s.Equals("inapp2"))
            amount = inapp2;
        else if (s.Equals("inapp3"))
            amount = inapp3;
        else if (s.Equals("inapp4"))
            amount = inapp4;

        FlurryEvent("shop_" + s + "_bought_coins_balance" + PlayerPrefs.GetString("StartBalansSetovan", "A"));

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("Initialize") != null)
                GameObject.Find("Initialize").SendMessage("BoughtCoins", amount);
        }
        else
        {
            if (GameObject.Find("_GameCore") != null)
                GameObject.Find("_GameCore").SendMessage("BoughtCoins", amount);
        }

        // Ends the purchase state only after the coins have been sent.
        InAppFinished("");
    }

    /// <summary>
    /// Uses the same routing as BoughtCoins but logs no event and leaves inappOn alone; the social
    /// rewards use it.
    /// </summary>
    public void GotFreeCoins(int amount)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("Initialize") != null)
                GameObject.Find("Initialize").SendMessage("BoughtCoins", amount);
        }
        else
        {
            if (GameObject.Find("_GameCore") != null)
                GameObject.Find("_GameCore").SendMessage("BoughtCoins", amount);
        }
    }
    #endregion

    #region Buttons, CheckList
    public void SetTestLetter(string s)
    {
    }
    #endregion

    #region Flurry Events
    public void FlurryEvent(string s)
    {
        PozoviEclipse("FlurryEvent", s);
    }
    /// <summary>
    /// The argument is ignored; index 2 with no stored "StartBalansSetovan" logs
    /// "shop_inapp_2_confirmation_dialog_balance_A".
    /// </summary>
    public void FlurryEventConfDialog(string s)
    {
        FlurryEvent("shop_inapp_" + inappIndexForFlurryEvent.ToString() + "_confirmation_dialog_balance_" + PlayerPrefs.GetString("StartBalansSetovan", "A"));
    }
    #endregion

    #region Cene inapp0
    /// <summary>
    /// Passes the price text unchanged to ShopScreen as SetInapp1Price in scene 0 or 1.
    /// CenaInApp2Text to CenaInApp4Text do the same for their own product.
    /// </summary>
    public void CenaInApp1Text(string s)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("ShopScreen") != null)
                GameObject.Find("ShopScreen").SendMessage("SetInapp1Price", s);
        }
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (GameObject.Find("ShopScreen") != null)
                GameObject.Find("ShopScreen").SendMessage("SetInapp1Price", s);
        }
    }

    public void CenaInApp2Text(string s)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("ShopScreen") != null)
                GameObject.Find("ShopScreen").SendMessage("SetInapp2Price", s);
        }
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (GameObject.Find("ShopScreen") != null)
                GameObject.Find("ShopScreen").SendMessage("SetInapp2Price", s);
        }
    }

    public void CenaInApp3Text(string s)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("ShopScreen") != null)
                GameObject.Find("ShopScreen").SendMessage("SetInapp3Price", s);
        }
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (GameObject.Find("ShopScreen") != null)
                GameObject.Find("ShopScreen").SendMessage("SetInapp3Price", s);
        }
    }

    public void CenaInApp4Text(string s)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (GameObject.Find("ShopScreen") != null)
                GameObject.Find("ShopScreen").SendMessage("SetInapp4Price", s);
        }
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (GameObject.Find("ShopScreen") != null)
                GameObject.Find("ShopScreen").SendMessage("SetInapp4Price", s);
        }
    }
    #endregion

    #region Notifications
    /// <summary>
    /// On resume it clears scheduled notifications and pays at most one pending social reward;
    /// because of the else-if chain, any other pending flags wait for later resumes. On pause it
    /// schedules a reminder.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            DeleteNotif();

            if (fblike)
            {
                fblike = false;
                TrueFacebookLiked();
            }
            else if (twfollow)
            {
                twfollow = false;
                TrueTwitterFolowed();
            }
            else if (vkfollow)
            {
                vkfollow = false;
                TrueVKFollowed();
            }
            else if (linefollow)
            {
                linefollow = false;
                TrueLineFollowed();
            }
        }
        else
        {
            // Schedules only if the "Notifications" key exists, whatever value it holds.
            if (PlayerPrefs.HasKey("Notifications"))
            {
                SetupNotification();
            }
        }
    }

    /// <summary>
    /// Builds the target time from six stored fields, each defaulting to the matching part of now
    /// plus 4 hours. With none stored the delay sent is about 14400 seconds.
    /// </summary>
    private void SetupNotification()
    {
        string nesto = "Collect your free coins now!!!";

        DateTime defaultTime = System.DateTime.Now.AddHours(4);

        int sec = PlayerPrefs.GetInt("sekundSledecegBonusa", defaultTime.Second);
        int min = PlayerPrefs.GetInt("minutSledecegBonusa", defaultTime.Minute);
        int sat = PlayerPrefs.GetInt("satSledecegBonusa", defaultTime.Hour);
        int dan = PlayerPrefs.GetInt("danSledecegBonusa", defaultTime.Day);
        int mes = PlayerPrefs.GetInt("mesecSledecegBonusa", defaultTime.Month);
        int god = PlayerPrefs.GetInt("godinaSledecegBonusa", defaultTime.Year);

        DateTime forNotif = new DateTime(god, mes, dan, sat, min, sec);

        if (testNotif)
        {
            forNotif = System.DateTime.Now.AddSeconds(10);
        }

        // Sends the delay in whole seconds, truncated toward zero; a target already past gives a
        // negative number.
        PozoviEclipseInt("ZakaziNotifikaciju", (int)forNotif.Subtract(System.DateTime.Now).TotalSeconds);
    }

    public void TestiOSNotification(string s)
    {
        testNotif = true;
    }

    private void DeleteNotif()
    {
        PozoviEclipse("BrisiSveNotifikacije", "");
    }
    #endregion

    /// <summary>
    /// Only in scene 1 does it send ReconnectSignalD to "_GameCore".
    /// </summary>
    public void Reconnect()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (GameObject.Find("_GameCore") != null)
                GameObject.Find("_GameCore").SendMessage("ReconnectSignalD");
        }
    }

    public void SpecialInternetCheck()
    {
    }

    /// <summary>
    /// The argument is ignored; only in scene 1 does it ask "_GameCore" to run OnPrepareGameExit.
    /// </summary>
    public void GoToFirstSceneCauseOfBonus(string s)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (GameObject.Find("_GameCore") != null)
                GameObject.Find("_GameCore").SendMessage("OnPrepareGameExit");
        }
    }
}
