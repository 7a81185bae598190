/*
 * Runs the main game scene. On register it initializes the view and connects controller signals,
 * channel events and view signals to handlers, and on remove it disconnects them again. Each
 * frame, Update counts down the reconnect and resend timers armed by the channel, dispatches a
 * keep-alive every 14 seconds while keep-alive is on, checks a pending resume connection check,
 * and handles the Escape key. Leaving the game and returning to the first scene follow the same
 * pattern. If a regular win is showing, a cashout starts, buttons are disabled, and scene 0 loads
 * after 2.3 seconds; otherwise it loads at once, after the cleanup signal is dispatched. Public
 * handlers deal with app resume, ads and coin purchases. Credit changes are posted over HTTP, and
 * the pending amount is kept in PlayerPrefs until the server confirms it.
 */
using System;
using System.Collections;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Enums.Mobile;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using BestHTTP;
using UniExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using strange.extensions.mediation.impl;
using SmartLocalization;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class GameCoreUIMediator : Mediator
    {
        #region Constants

        /// <summary>
        /// Seconds between automatic keep-alives, and the value every countdown reset restores.
        /// </summary>
        private const float KeepAliveInterval = 14f;
        private const float SpecialInternetCheckInterval = 6f;

        #endregion

        /// <summary>
        /// Countdown to the next keep-alive. Update subtracts the frame time and fires at zero or
        /// below, and OnContinueKeepAlive sets it to 0 so the next frame fires at once.
        /// </summary>
        private float _keepAliveInterval = KeepAliveInterval;
        private float _specialInternetCheckInterval = SpecialInternetCheckInterval;

        #region Private members

        /// <summary>
        /// Time.time deadline for the resume connection check. ZClicked sets it to now + 2, so a
        /// ZClicked at Time.time 100 expires after 102.
        /// </summary>
        float _checkConnTimer = 0;
        /// <summary>
        /// Pending resume check. OnTotalBetUpdated clears it, and if it is still set when the
        /// deadline passes, Update calls ConnectionDead.
        /// </summary>
        bool _checkConnOnResume = false;

        /// <summary>
        /// Seconds DeadConnIEnum waits before returning to the first scene. ZClicked sets 15, and
        /// OnResumeUnity sets 33 minus the seconds since the last keep-alive.
        /// </summary>
        float _timeToReconnect = 0;

        /// <summary>
        /// When false, Update returns right after the reconnect and resend timers, so the
        /// keep-alive, the resume check and Escape are all skipped.
        /// </summary>
        private bool _keepAlive;
        /// <summary>
        /// The reconnect and resend timers are one-shot. The channel arms them through
        /// OnResetConnectTimer and OnResetResendTimer, and Update disarms each one when it fires.
        /// </summary>
        private bool _startReconnectTimer;
        private float _reconnectTime;
        private bool _startResendTimer;
        private float _resendTime;

        #endregion
        private GameCoreUI _view;

        /// <summary>
        /// Counters and timestamp used only by SpecialInternetCheck and its callback.
        /// </summary>
        int specialInternetCheckRequestCounter;
        int specialInternetCheckResponseCounter;
        /// <summary>
        /// While false, a resume goes straight back to the first scene and NoInternetPopup does
        /// nothing; it starts as true.
        /// </summary>
        bool InternetConnOnResumeBool = true;
        TextMesh internetCheckText;
        float specialInternetCheckTime;

        /// <summary>
        /// Set on the first state change, so the first-spin line setup in OnGameStateChanged runs
        /// once per mediator instance.
        /// </summary>
        private bool gameInitialized;

        #region Injected signals

        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }

        [Inject]
        public KeepAliveSignal KeepAliveSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public StartApplicationSignal StartApplicationSignal { get; set; }

        [Inject]
        public CleanUpOnExitSignal CleanUpOnExitSignal { get; set; }

        [Inject]
        public PrepareGameExitSignal PrepareGameExitSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public StartCashoutSignal StartCashoutSignal { get; set; }

        [Inject]
        public WebChannelAGameSide WebChannelAGameSide { get; set; }

        [Inject]
        public ContinueKeepAliveSignal ContinueKeepAliveSignal { get; set; }

        [Inject]
        public DismissAndReturnSignal DismissAndReturnSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public UpdateBetCounterSignal UpdateBetCounterSignal { get; set; }

        [Inject]
        public UpdateWinCounterSignal UpdateWinCounterSignal { get; set; }

        [Inject]
        public FadeInSignal FadeInSignal { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public HidePopupSignal HidePopupSignal { get; set; }

        [Inject]
        public StopWheelsSignal StopWheelsSignal { get; set; }

        [Inject]
        public ReconnectSignal ReconnectSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public GetGameMetricsSignal GetGameMetricsSignal { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public ShowWaitPopupSignal ShowWaitPopupSignal { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public ChangeLineSignal ChangeLineSignal { get; set; }

        [Inject]
        public ShowSettingsSignal ShowSettingsSignal { get; set; }

        [Inject]
        public UpdateHelpFiguresSignal UpdateHelpFiguresSignal { get; set; }

        [Inject]
        public MoveCameraToBottomSignal MoveCameraToBottomSignal { get; set; }

        #endregion

        #region Injected UI

        /// <summary>
        /// Setter-only injection; the view is used only through _view.
        /// </summary>
        [Inject]
        public GameCoreUI View
        {
            set { _view = value; }
        }

        #endregion

        #region Unity methods

        /// <summary>
        /// Keep-alive is switched on before anything else. All wiring sits in one try, so an
        /// exception partway is logged and the remaining listeners stay unattached.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                _keepAlive = true;

                _view.Initialize();
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                PrepareGameExitSignal.AddListener(OnPrepareGameExit);
                ResetKeepAliveTimerSignal.AddListener(OnResetKeepAliveTimer);
                ContinueKeepAliveSignal.AddListener(OnContinueKeepAlive);
                UpdateBetCounterSignal.AddListener(OnUpdateBetCounter);
                UpdateWinCounterSignal.AddListener(OnUpdateWinCounter);
                ReconnectSignal.AddListener(OnReconnect);
                TotalBetUpdatedSignal.AddListener(OnTotalBetUpdated);
                // Records in the mobile settings when the main scene registered.
                MobileSettings._MobileSpecificSettings.mainSceneRegisterTime = Time.time;
                FadeInSignal.AddListener(OnFadeIn);

                // These are plain C# events on the channel, so OnRemove must unsubscribe them or
                // the channel keeps calling this mediator.
                WebChannelAGameSide.OnDisconect += OnDisconect;
                WebChannelAGameSide.OnResetConnectTimer += OnResetConnectTimer;
                WebChannelAGameSide.OnResetResendTimer += OnResetResendTimer;
                WebChannelAGameSide.OnErrorTerminate += OnErrorTerminate;

                _view.QuitApplicationSignal.AddListener(OnQuitApplication);
                _view.AllViewsInitializedSignal.AddListener(OnAllViewsInitialized);
                _view.AbortSignal.AddListener(OnAbort);

            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors OnRegister and removes every listener and event handler that OnRegister added.
        /// </summary>
        public override void OnRemove()
        {
            try
            {
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                PrepareGameExitSignal.RemoveListener(OnPrepareGameExit);
                ResetKeepAliveTimerSignal.RemoveListener(OnResetKeepAliveTimer);
                ContinueKeepAliveSignal.RemoveListener(OnContinueKeepAlive);
                UpdateBetCounterSignal.RemoveListener(OnUpdateBetCounter);
                UpdateWinCounterSignal.RemoveListener(OnUpdateWinCounter);
                ReconnectSignal.RemoveListener(OnReconnect);
                TotalBetUpdatedSignal.RemoveListener(OnTotalBetUpdated);

                WebChannelAGameSide.OnDisconect -= OnDisconect;
                WebChannelAGameSide.OnResetConnectTimer -= OnResetConnectTimer;
                WebChannelAGameSide.OnResetResendTimer -= OnResetResendTimer;
                WebChannelAGameSide.OnErrorTerminate -= OnErrorTerminate;

                _view.QuitApplicationSignal.RemoveListener(OnQuitApplication);
                _view.AllViewsInitializedSignal.RemoveListener(OnAllViewsInitialized);
                _view.AbortSignal.RemoveListener(OnAbort);
                FadeInSignal.RemoveListener(OnFadeIn);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void Update()
        {
            // Each timer is zeroed and disarmed before the channel is called, so it fires once per
            // arming even if the call re-arms it.
            if (_startReconnectTimer)
            {
                _reconnectTime -= Time.deltaTime;
                if (_reconnectTime <= 0)
                {
                    _startReconnectTimer = false;
                    _reconnectTime = 0;

                    WebChannelAGameSide.ReconnectOnElapsedTime();
                }
            }

            if (_startResendTimer)
            {
                _resendTime -= Time.deltaTime;
                if (_resendTime <= 0)
                {
                    _startResendTimer = false;
                    _resendTime = 0;

                    WebChannelAGameSide.SendTimeoutOnElapsed();
                }
            }

            if (!_keepAlive)
            {
                return;
            }

            // Uses frame delta time, so the 14-second cadence follows game time.
            _keepAliveInterval -= Time.deltaTime;

            if (_keepAliveInterval <= 0)
            {
                try
                {
                    // The countdown is reset before dispatching, so an exception in the dispatch
                    // or in ProveriNet still leaves a full 14-second wait before the next try.
                    _keepAliveInterval = KeepAliveInterval;
                    KeepAliveSignal.Dispatch();
                    Communication.kom.ProveriNet();
                }
                catch (Exception ex)
                {
                    UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
                }
            }

            // For example, a check armed at 100 with no total bet update by the first frame after
            // 102 leads to ConnectionDead.
            if (_checkConnOnResume &&_checkConnTimer<Time.time)
            {
                _checkConnOnResume = false;
                //If nothing returned in the last 2-3 seconds, there is a dead connection,
                //the tcp's send queue is big and the socket is stuck
                ConnectionDead();
            }

            // Escape is only handled while keep-alive is on, because this sits below the early
            // return.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                EscapeClicked();
            }
        }//End Update()

        /// <summary>
        /// Sends an HTTP request with a 5-second connect timeout and reports the outcome in the
        /// TextMesh named _testInternet, which is looked up once and cached.
        /// </summary>
        private void SpecialInternetCheck()
        {
            //Send http request to check for internet connection
            specialInternetCheckRequestCounter++;
            //Find TestConnText object

            if (this.internetCheckText == null)
                this.internetCheckText = GameObject.Find("_testInternet").GetComponent<TextMesh>();

            // Start time, used by the callback to show how long the round trip took.
            specialInternetCheckTime = Time.time;
            string specialInternetCheckUrl = "https://google.com";
            HTTPRequest request = new HTTPRequest(new Uri(specialInternetCheckUrl), onSpecialInternetCheck) { ConnectTimeout = TimeSpan.FromSeconds(5) };
            request.Send();
        }//SpecialInternetCheck()

        /// <summary>
        /// On success it shows the seconds since the request was sent. On failure it shows the
        /// response message, or the request state when there was no response at all.
        /// </summary>
        private void onSpecialInternetCheck(HTTPRequest request, HTTPResponse response)
        {

            specialInternetCheckResponseCounter++;
            if (response != null && response.IsSuccess)
            {
                internetCheckText.text = "SUCCESS : interval is : " + (Time.time - specialInternetCheckTime);
            }
            else
            {
                internetCheckText.text = "FAILIURE : " + (response != null ? response.Message : request.State.ToString());
            }

        }//onSpecialInternetCheck()
        #endregion

        #region Private methods

        /// <summary>
        /// If a regular win is showing, a cashout starts and buttons are disabled, then the app
        /// exits 2.3 seconds later through the coroutine; in any other state it exits immediately.
        /// </summary>
        private void OnPrepareGameExit()
        {
            try
            {
                if (GameModel.CurrentGameState == Enums.GameStates.ShowRegularWin)
                {
                    StartCashoutSignal.Dispatch();
                    ButtonEnableSignal.Dispatch(false);
                    StartCoroutine(DelayedExitApplication(2.3f));
                }
                else
                {
                    Exit();
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        IEnumerator DelayedExitApplication(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            Exit();
        }

        /// <summary>
        /// Clears the InitMobile static flags so the first scene initializes again, dispatches
        /// cleanup, then loads build index 0.
        /// </summary>
        private void Exit()
        {
            try
            {
                InitMobile.clickedPlay = false;
                //reset initializer on first scene
                InitMobile.registratedOnce = false;
                OnQuitApplication();
                SceneManager.LoadScene(0);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnResetKeepAliveTimer()
        {
            _keepAliveInterval = KeepAliveInterval;
        }

        /// <summary>
        /// Every state is passed to the view. Only the first call ever checks the first-spin setup,
        /// and each CanPlay state refreshes the help figures.
        /// </summary>
        private void OnGameStateChanged(GameStates.IState state)
        {
            _view.CurrentState = state;

            if (!gameInitialized)
            {
                gameInitialized = true;

                // Only the presence of this PlayerPrefs key is checked, not its value. Because it
                // persists between sessions, the line dispatches below happen at most once per
                // stored preferences.
                if (!PlayerPrefs.HasKey("firstSpinLines"))
                {
                    PlayerPrefs.SetString("firstSpinLines", "aaa");

                    // When the first state is CanPlay with fewer than 3 lines, ChangeLineSignal is
                    // dispatched four times in a row.
                    if (state.GameStateType == Enums.GameStates.CanPlay && GameModel.NumberOfLines < 3)
                    {
                        ChangeLineSignal.Dispatch();
                        ChangeLineSignal.Dispatch();
                        ChangeLineSignal.Dispatch();
                        ChangeLineSignal.Dispatch();
                    }
                }
            }
            //Prikazi trake nakon autoplaya
            if (state.GameStateType == Enums.GameStates.CanPlay)
            {
                UpdateHelpFiguresSignal.Dispatch();
            }
        }

        /// <summary>
        /// Public so other code can trigger cleanup. Exit and FirstScene also call it before
        /// loading scene 0.
        /// </summary>
        public void OnQuitApplication()
        {
            try
            {
                CleanUpOnExitSignal.Dispatch();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnAbort()
        {
            try
            {
                DismissAndReturnSignal.Dispatch();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnAllViewsInitialized(InitializationDto initializationDto)
        {
            try
            {
                StartApplicationSignal.Dispatch(initializationDto);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnUpdateBetCounter(int totalBet)
        {
            // Passes the value to the hosting page by function name; the game itself keeps no
            // copy.
            Application.ExternalCall("UpdateBetCounter", new object[] { totalBet });
        }

        private void OnUpdateWinCounter(long totalWin)
        {
            Application.ExternalCall("UpdateWinCounter", new object[] { totalWin });
        }

        /// <summary>
        /// A disconnect stops the keep-alive loop until OnContinueKeepAlive switches it back on.
        /// </summary>
        private void OnDisconect(string reason)
        {
            _keepAlive = false;
        }

        private void OnContinueKeepAlive()
        {
            // A zero interval makes the next Update dispatch a keep-alive right away.
            _keepAliveInterval = 0;
            _keepAlive = true;
        }

        /// <summary>
        /// Passing false disarms the timer but leaves the stored time alone; passing true restarts
        /// the countdown from the given time.
        /// </summary>
        private void OnResetConnectTimer(bool enable, float time)
        {
            _startReconnectTimer = enable;
            if (enable)
            {
                _reconnectTime = time;
            }
        }

        private void OnFadeIn()
        {
            _view.FadeIn();
        }

        private void OnResetResendTimer(bool enable, float time)
        {
            _startResendTimer = enable;
            if (enable)
            {
                _resendTime = time;
            }
        }

        private void OnReconnect()
        {
            OnPrepareFirstScene();
        }

        void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Same cashout-then-delay rule as OnPrepareGameExit, but it ends in FirstScene, which does
        /// not reset the InitMobile flags.
        /// </summary>
        private void OnPrepareFirstScene()
        {
            try
            {
                if (GameModel.CurrentGameState == Enums.GameStates.ShowRegularWin)
                {
                    StartCashoutSignal.Dispatch();
                    ButtonEnableSignal.Dispatch(false);
                    StartCoroutine(DelayedFirstSceneApplication(2.3f));
                }
                else
                {
                    FirstScene();
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        IEnumerator DelayedFirstSceneApplication(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            FirstScene();
        }

        private void FirstScene()
        {
            try
            {
                OnQuitApplication();
                SceneManager.LoadScene(0);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        public void ForceFirstScene()
        {
            // The static flag is set before the scene change starts so it is already visible
            // during it.
            Communication.FromSecondScene = true;
            OnPrepareFirstScene();
        }

        /// <summary>
        /// Only the exact argument "IMA" takes the reconnect path; any other value shows the
        /// no-internet popup. If a video ad was playing, it is first marked off, unavailable and
        /// watched.
        /// </summary>
        public void OnResumeUnity(string s)
        {
            //prestani da pustas reklamu
            if (MobileSettings._MobileSpecificSettings.videoAdOn)
            {
                MobileSettings._MobileSpecificSettings.videoAdOn = false;
                MobileSettings._MobileSpecificSettings.videoAdAvailable = false;
                MobileSettings._MobileSpecificSettings.videoAdWatched = true;
            }
            if (s.Equals("IMA"))
            {
                //Skloni popup o konekciji
                HidePopupSignal.Dispatch();
                if (!InternetConnOnResumeBool)
                {
                    OnPrepareFirstScene();
                    return;
                }
                //Ako je dosla reklama o dodeli zdrava i poslao si keep alive onda prosledi to nazad igri da saceka
                if ((System.DateTime.Now - GameModel.LastKeepAliveSent) < TimeSpan.FromSeconds(15) && GameModel.IsInitialized)
                {
                    //Ako je unutar 15 sekundi hvataj. ostalo sto fali do 33 vrtis na trake a kad se kliknu reels matchers...
                    TimeSpan delayReels = TimeSpan.FromSeconds(33) - (System.DateTime.Now - GameModel.LastKeepAliveSent);
                    // For example, with the last keep-alive 5 seconds ago the wait becomes 33 − 5
                    // = 28 seconds; at 20 seconds ago the 15-second window is missed and the game
                    // returns to the first scene.
                    _timeToReconnect = (float)delayReels.TotalSeconds;
                    DispatchKeepAliveSignal();
                    // The ad-watched flag set above is consumed here, so TurnOffBCK runs once per
                    // ad.
                    if (MobileSettings._MobileSpecificSettings.videoAdWatched)
                    {
                        MobileSettings._MobileSpecificSettings.videoAdWatched = false;
                        Communication.kom.TurnOffBCK();
                    }
                }
                else
                {
                    //Ako nema rezultata u igru onda restartuj igru
                    OnPrepareFirstScene();
                }

            }
            else
            {
                NoInternetPopup();
            }

        }

        /// <summary>
        /// Always credits a fixed 100 coins as a pay-in, whatever the argument.
        /// </summary>
        public void VideoAdWatched(String s)
        {
            MobileSettings._MobileSpecificSettings.videoAdCoins = 100;
            UpdateCredits(MobileSettings._MobileSpecificSettings.videoAdCoins, CreditUpdateType.PayIn);
            Communication.kom.TurnOffBCK();
        }

        public void BoughtCoins(int amount)
        {
            UpdateCredits(amount, CreditUpdateType.PayIn);
        }


        /// <summary>
        /// PlayerPrefs holds the signed pending amount, positive for a pay-in and negative
        /// otherwise, until onUpdateCredits clears it. The JSON body always carries the unsigned
        /// amount and gives the direction as 1 or 2. For example, a pay-out of 50 stores −50 and
        /// sends Amount 50 with type 2.
        /// </summary>
        public void UpdateCredits(int amount, CreditUpdateType cut)
        {
            if (cut == CreditUpdateType.PayIn)
            {
                PlayerPrefs.SetInt("updateCredits", amount);
            }
            else
            {
                PlayerPrefs.SetInt("updateCredits", -amount);
            }

            var request = new HTTPRequest(new Uri(MobileSettings._MobileConnectionData.CreditServiceUrl + "mobileapi/mobcredit"), HTTPMethods.Post, onUpdateCredits);
            request.SetHeader("Content-Type", "application/json; charset=UTF-8");
            request.SetHeader("apikey", MobileSettings._MobileConnectionData.APIKey);

            // The same update is also copied into the shared MobileSettings post object.
            MobileSettings._MobPostCreditUpdate.Amount = amount;
            MobileSettings._MobPostCreditUpdate.CommandGuid = Guid.NewGuid().ToString();
            if (cut == CreditUpdateType.PayIn)
            {
                MobileSettings._MobPostCreditUpdate.CreditUpdateType = CreditUpdateType.PayIn;
            }
            else
            {
                MobileSettings._MobPostCreditUpdate.CreditUpdateType = CreditUpdateType.PayOut;
            }

            var money = new JSONObject();

            money.AddField("Amount", amount);
            if (cut == CreditUpdateType.PayIn)
            {
                money.AddField("CreditUpdateType", 1);
            }
            else
            {
                money.AddField("CreditUpdateType", 2);
            }
            money.AddField("CommandGuid", Guid.NewGuid().ToString());

            request.RawData = System.Text.Encoding.UTF8.GetBytes(money.ToString());

            request.Send();
        }

        /// <summary>
        /// Only a successful response clears the pending amount, marks coins as added externally
        /// and requests fresh metrics. A failure leaves the stored amount as it was.
        /// </summary>
        private void onUpdateCredits(HTTPRequest request, HTTPResponse response)
        {
            if (response != null && response.IsSuccess)
            {
                PlayerPrefs.SetInt("updateCredits", 0);
                MobileSettings._MobileSpecificSettings.externalyAddedCoins = true;
                GetGameMetricsSignal.Dispatch();
            }
        }

        /// <summary>
        /// Restarting the countdown here keeps the automatic keep-alive from following right after
        /// this manual one.
        /// </summary>
        public void DispatchKeepAliveSignal()
        {
            _keepAliveInterval = KeepAliveInterval;
            KeepAliveSignal.Dispatch();
        }

        public void NoInternetPopup()
        {
            if (!InternetConnOnResumeBool)
            {
                return;
            }
            // Wheels are stopped before the localized reconnect popup is shown.
            StopWheelsSignal.Dispatch();
            ShowPopupSignal.Dispatch(LanguageManager.Instance.GetTextValue(Strings.PopupInfoHeader), LanguageManager.Instance.GetTextValue(Strings.PopupReconnectMessage), null);
        }

        /// <summary>
        /// Each press closes one layer, in this order: move the camera down, then the shop,
        /// pre-shop, quit popup and settings screen. If none of these is open, it starts quitting.
        /// Closing the resolution popup does not end the handler, so the settings check and the
        /// quit path can follow in the same press.
        /// </summary>
        public void EscapeClicked()
        {
            if (!Communication.cameraInPlace)
            {
                MoveCameraToBottomSignal.Dispatch();
                return;
            }

            GameObject shop = GameObject.Find("ShopScreen");
            if (shop != null)
            {
                shop.SetActive(false);
                return;
            }
            GameObject preShop = GameObject.Find("PreShopScreen");
            if (preShop != null)
            {
                preShop.SetActive(false);
                return;
            }
            GameObject quitPopup = GameObject.Find("QuitPopup");
            if (quitPopup != null)
            {

                // Closing the quit popup undoes the quit state and re-enables buttons.
                GameModel.IsQuitting = false;
                ButtonEnableSignal.Dispatch(true);
                quitPopup.SetActive(false);
                return;
            }

            GameObject resPop = GameObject.Find("ResolutionPopup");
            if (resPop != null)
            {
                resPop.SetActive(false);
            }

            GameObject settingsScreen = GameObject.Find("SettingsScreen");
            if (settingsScreen != null)
            {
                settingsScreen.SetActive(false);
                return;
            }

            // Marks the game as quitting, disables buttons and stops autoplay, then runs the exit
            // button's first click action.
            GameModel.IsQuitting = true;
            ButtonEnableSignal.Dispatch(false);
            StopAutoPlaySignal.Dispatch();

            try
            {
                // Any exception here, such as a missing button or an empty onClick list, is
                // ignored, and the quit state stays set.
                GameObject.Find("ExitButton").GetComponent<UIButton>().onClick[0].Execute();
            }
            catch (Exception)
            {
            }
        }

        public void Reconnect()
        {
        }

        /// <summary>
        /// A total bet update clears the pending resume check, so Update does not treat the
        /// connection as dead.
        /// </summary>
        public void OnTotalBetUpdated(int value)
        {
            if (_checkConnOnResume)
            {
                _checkConnOnResume = false;
                //Prijavi ako dobije nazad totalBet u prethodnih 3 sekundi
            }
        }

        /// <summary>
        /// Arms a 2-second connection check, sets a 15-second reconnect wait and requests game
        /// metrics.
        /// </summary>
        public void ZClicked()
        {
            _checkConnOnResume = true;
            //Makni 2 ako radis od starog objekta
            _checkConnTimer = Time.time + 2;
            //Postavi timer u updateu da pozove ConnextionDead ako se provera 3000ms dole ne postavi na true
            _timeToReconnect = 15;
            GetGameMetricsSignal.Dispatch();
        }

        /// <summary>
        /// The coroutine is started by name so it can also be stopped by name. Stopping it first
        /// makes sure at most one dead-connection countdown runs.
        /// </summary>
        public void ConnectionDead()
        {
            StopCoroutine("DeadConnIEnum");
            StartCoroutine("DeadConnIEnum", _timeToReconnect);
        }

        /// <summary>
        /// Locks play and input: wheels stop, the state becomes NoPlay, buttons and the EventSystem
        /// object are turned off, and the auto button's collider is disabled. It then shows the
        /// wait popup and goes back to the first scene after the delay.
        /// </summary>
        IEnumerator DeadConnIEnum(float timeToReconnect)
        {
            StopWheelsSignal.Dispatch();

            ChangeGameStateSignal.Dispatch(Enums.GameStates.NoPlay);
            ButtonEnableSignal.Dispatch(false);
            GameObject clicker = GameObject.Find("EventSystem");
            if (clicker != null)
            {
                clicker.SetActive(false);
            }

            BoxCollider auto = GameObject.Find("AutoButton").GetComponent<BoxCollider>();
            if (auto != null)
            {
                auto.enabled = false;
            }

            ShowWaitPopupSignal.Dispatch(true);
            // The wait reads the field, so the delay is the _timeToReconnect value at the moment
            // it is reached.
            yield return new WaitForSeconds(_timeToReconnect);
            OnPrepareFirstScene();
        }

        public void ReconnectSignalD()
        {
            ReconnectSignal.Dispatch();
        }

        /// <summary>
        /// A channel error stops the wheels and shows the same localized reconnect popup as
        /// NoInternetPopup, but without checking InternetConnOnResumeBool.
        /// </summary>
        private void OnErrorTerminate()
        {
            StopWheelsSignal.Dispatch();
            ShowPopupSignal.Dispatch(LanguageManager.Instance.GetTextValue(Strings.PopupInfoHeader), LanguageManager.Instance.GetTextValue(Strings.PopupReconnectMessage), null);
        }
        #endregion
    }
}
