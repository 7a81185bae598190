using System;
using System.Text;
using Assets.Scripts.Enums.Mobile;
using BestHTTP;
using UnityEngine;
using UnityEngine.SceneManagement;

// First-scene initializer (object "Initialize"): server addresses into MobileSettings, registration once the Android side
// reports the internet, the daily reward, coins earned in the first scene posted to the credit service, and Play (scene 1).
public class InitMobile : MonoBehaviour
{
    public static string version = "1.0";
    public static bool soundOn;
    public static bool notificationOn;
    public static bool clickedPlay;
    public static bool registratedOnce;
    /// <summary>
    /// 14400 seconds, four hours between daily rewards.
    /// </summary>
    private const long DailyRewardPeriod = 14400;

    #region Inspector fields

    public string webSocketUrl = "ws://127.0.0.1:8085/";
    public string creditServiceUrl = "http://127.0.0.1:8085/";
    public int portalId = 1;
    public int playerGroupId = 1;
    public string apiKey = "";
    public GameObject noInternet;
    public int dailyRewardAmount = 5000;
    public FirstSceneBonus firstSceneBonus;
    public DailyRewardDialog dailyReward;

    #endregion

    void Awake()
    {
        var data = MobileSettings._MobileConnectionData;
        data.WebSocketUrl = webSocketUrl;
        data.CreditServiceUrl = creditServiceUrl;
        data.PortalId = portalId;
        data.PlayerGroupId = playerGroupId;
        data.APIKey = apiKey;
        // The id is made once and kept in PlayerPrefs, so every run reports the same UserGuid and
        // mID.
        if (!PlayerPrefs.HasKey("UserGuid"))
            PlayerPrefs.SetString("UserGuid", Guid.NewGuid().ToString());
        data.UserGuid = new Guid(PlayerPrefs.GetString("UserGuid"));
        Communication.mID = PlayerPrefs.GetString("UserGuid");
    }

    void Start()
    {
        // the Android side answers Communication.JesteOnline/Initialize (-> Initialize) or NijeOnline (-> NoInternet)
        Communication.kom.ProveriNet();
    }

    public void Initialize(string s)
    {
        // Both flags are static and survive scene loads, so registration and the daily reward
        // check happen once per process.
        if (registratedOnce)
        {
            // a game restarting itself through the first scene (reconnect, purchase) goes back in; its Exit resets both flags
            if (clickedPlay) SceneManager.LoadScene(1);
            return;
        }
        registratedOnce = true;
        noInternet.SetActive(false);
        // Posts only the coins a failed post left: amount 0 plus what is pending.
        if (PlayerPrefs.GetInt("pendingCredits") > 0) UpdateCredits(0);

        // the daily reward: collectable now when no next moment is saved (first visit), else a countdown to it
        var secondsUntil = PlayerPrefs.HasKey("godinaSledecegBonusa") ? (long)(new DateTime(PlayerPrefs.GetInt("godinaSledecegBonusa"), PlayerPrefs.GetInt("mesecSledecegBonusa"),
            PlayerPrefs.GetInt("danSledecegBonusa"), PlayerPrefs.GetInt("satSledecegBonusa"), PlayerPrefs.GetInt("minutSledecegBonusa"), PlayerPrefs.GetInt("sekundSledecegBonusa")) - DateTime.Now).TotalSeconds : 0;
        // secondsUntil is the gap to the saved local moment: saved 14:00 with now at 13:00 gives
        // 3600. No saved moment gives 0, collectable at once.
        firstSceneBonus.BonusTime(secondsUntil, DailyRewardPeriod, dailyRewardAmount);
        if (secondsUntil <= 0) dailyReward.ActivateCollectButton();
    }

    public void NoInternet()
    {
        noInternet.SetActive(true);
    }

    // The active Collect button: the reward paid in, the next one in four hours (Communication's reminder reads that moment).
    public void CollectDailyReward()
    {
        if (!firstSceneBonus.IsBonusClickable()) return;
        UpdateCredits(dailyRewardAmount);
        var next = DateTime.Now.AddSeconds(DailyRewardPeriod);
        PlayerPrefs.SetInt("sekundSledecegBonusa", next.Second);
        PlayerPrefs.SetInt("minutSledecegBonusa", next.Minute);
        PlayerPrefs.SetInt("satSledecegBonusa", next.Hour);
        PlayerPrefs.SetInt("danSledecegBonusa", next.Day);
        PlayerPrefs.SetInt("mesecSledecegBonusa", next.Month);
        PlayerPrefs.SetInt("godinaSledecegBonusa", next.Year);
        dailyReward.DeactivateCollectButton();
        firstSceneBonus.BonusTime(DailyRewardPeriod, DailyRewardPeriod, dailyRewardAmount);
    }

    public void VideoAdWatched(string s)
    {
        // The ad always pays a fixed 100 coins, whatever was set before.
        MobileSettings._MobileSpecificSettings.videoAdCoins = 100;
        UpdateCredits(MobileSettings._MobileSpecificSettings.videoAdCoins);
        Communication.kom.TurnOffBCK();
    }

    public void BoughtCoins(int amount)
    {
        UpdateCredits(amount);
    }

    // Coins a failed post left (PlayerPrefs pendingCredits) go with the next one.
    private void UpdateCredits(int amount)
    {
        // Pending coins are taken and zeroed before the post, and a failure adds the whole sum
        // back. With 300 pending, 100 posts 400; a failure leaves 400 pending plus anything added
        // meanwhile.
        amount += PlayerPrefs.GetInt("pendingCredits");
        PlayerPrefs.SetInt("pendingCredits", 0);
        var request = new HTTPRequest(new Uri(MobileSettings._MobileConnectionData.CreditServiceUrl + "mobileapi/mobcredit"), HTTPMethods.Post, (req, resp) => OnUpdateCredits(req, resp, amount));
        request.SetHeader("Content-Type", "application/json; charset=UTF-8");
        request.SetHeader("apikey", MobileSettings._MobileConnectionData.APIKey);
        var money = new JSONObject();
        money.AddField("Amount", amount);
        money.AddField("CreditUpdateType", (int)CreditUpdateType.PayIn);
        // A new CommandGuid for each post, also when it carries retried coins.
        money.AddField("CommandGuid", Guid.NewGuid().ToString());
        request.RawData = Encoding.UTF8.GetBytes(money.ToString());
        request.Send();
    }

    private void OnUpdateCredits(HTTPRequest request, HTTPResponse response, int amount)
    {
        var done = response != null && response.IsSuccess;
        if (!done) PlayerPrefs.SetInt("pendingCredits", PlayerPrefs.GetInt("pendingCredits") + amount);
        Debug.Log("Credit update " + (done ? "done" : "failed: " + request.State));
    }

    public void Play()
    {
        // Only after registration, and only once while clickedPlay stays set.
        if (!registratedOnce || clickedPlay) return;
        clickedPlay = true;
        SceneManager.LoadScene(1);
    }
}
