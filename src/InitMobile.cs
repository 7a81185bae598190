using System;
using System.Text;
using Assets.Scripts.Enums.Mobile;
using BestHTTP;
using UnityEngine;
using UnityEngine.SceneManagement;

// First-scene initializer (object "Initialize"): server addresses into MobileSettings, registration once the Android side
// reports the internet, coins earned in the first scene posted to the credit service, and the Play button (scene 1).
public class InitMobile : MonoBehaviour
{
    public static string version = "1.0";
    public static bool soundOn;
    public static bool notificationOn;
    public static bool clickedPlay;
    public static bool registratedOnce;

    #region Inspector fields

    public string webSocketUrl = "ws://127.0.0.1:8085/";
    public string creditServiceUrl = "http://127.0.0.1:8085/";
    public int portalId = 1;
    public int playerGroupId = 1;
    public string apiKey = "";
    public GameObject noInternet;

    #endregion

    void Awake()
    {
        var data = MobileSettings._MobileConnectionData;
        data.WebSocketUrl = webSocketUrl;
        data.CreditServiceUrl = creditServiceUrl;
        data.PortalId = portalId;
        data.PlayerGroupId = playerGroupId;
        data.APIKey = apiKey;
        if (!PlayerPrefs.HasKey("UserGuid"))
            PlayerPrefs.SetString("UserGuid", Guid.NewGuid().ToString());
        data.UserGuid = new Guid(PlayerPrefs.GetString("UserGuid"));
    }

    void Start()
    {
        // the Android side answers Communication.JesteOnline/Initialize (-> Initialize) or NijeOnline (-> NoInternet)
        Communication.kom.ProveriNet();
    }

    public void Initialize(string s)
    {
        if (registratedOnce)
        {
            // a game restarting itself through the first scene (reconnect, purchase) goes back in; its Exit resets both flags
            if (clickedPlay) SceneManager.LoadScene(1);
            return;
        }
        registratedOnce = true;
        if (noInternet != null) noInternet.SetActive(false);
    }

    public void NoInternet()
    {
        if (noInternet != null) noInternet.SetActive(true);
    }

    public void VideoAdWatched(string s)
    {
        MobileSettings._MobileSpecificSettings.videoAdCoins = 100;
        UpdateCredits(MobileSettings._MobileSpecificSettings.videoAdCoins);
        Communication.kom.TurnOffBCK();
    }

    public void BoughtCoins(int amount)
    {
        UpdateCredits(amount);
    }

    private void UpdateCredits(int amount)
    {
        var request = new HTTPRequest(new Uri(MobileSettings._MobileConnectionData.CreditServiceUrl + "mobileapi/mobcredit"), HTTPMethods.Post, OnUpdateCredits);
        request.SetHeader("Content-Type", "application/json; charset=UTF-8");
        request.SetHeader("apikey", MobileSettings._MobileConnectionData.APIKey);
        var money = new JSONObject();
        money.AddField("Amount", amount);
        money.AddField("CreditUpdateType", (int)CreditUpdateType.PayIn);
        money.AddField("CommandGuid", Guid.NewGuid().ToString());
        request.RawData = Encoding.UTF8.GetBytes(money.ToString());
        request.Send();
    }

    private void OnUpdateCredits(HTTPRequest request, HTTPResponse response)
    {
        Debug.Log("Credit update " + (response.IsSuccess ? "done" : "failed: " + response.Message));
    }

    public void Play()
    {
        if (!registratedOnce || clickedPlay) return;
        clickedPlay = true;
        SceneManager.LoadScene(1);
    }

    // On the Play button, a child of Initialize: a tap is NGUI's OnClick on the button.
    public class PlayButton : MonoBehaviour
    {
        void OnClick()
        {
            GetComponentInParent<InitMobile>().Play();
        }
    }
}
