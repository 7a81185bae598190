/*
 * Runs the free-spin bonus transitions and the "you won" popups shown on a plane next to this
 * mediator's object. OnStartBonusTransition arms a countdown that Update advances each frame. The
 * entry popup appears once the countdown drops below four seconds, and the transition screen opens
 * when it reaches zero. OnContinueBonus resumes a bonus by opening that screen directly, and
 * OnExitBonusTransition opens it for leaving. The view's fade-in signal then reaches
 * OnFadeInFinished, which either starts the bonus or finishes it and picks the next game state.
 * Scatter, free-spin, big-win and mega-win popups each switch on one of four panels, fill amounts
 * from CreditAndWinModel, and hide the plane after a coroutine wait.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using System;
using System.Globalization;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniExtensions;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Core
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    /// <summary>
    /// StrangeIoC mediator. The framework fills the injected properties below and calls OnRegister
    /// and OnRemove. Because a mediator is a MonoBehaviour, Unity also drives Start, Update and the
    /// coroutines. Every handler shares the private fields, so order matters: Start must have
    /// located the popup plane before any popup, pull or red-black handler touches it, since those
    /// handlers dereference the plane directly.
    /// </summary>
    public class BonusUIMediator : Mediator
    {
        //============================
        //SIGNALS
        //============================
        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }
        [Inject]
        public ExitBonusTransitionSignal ExitBonusTransitionSignal { get; set; }
        [Inject]
        public StartBonusSignal StartBonusSignal { get; set; }
        [Inject]
        public FinishBonusSignal FinishBonusSignal { get; set; }
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }
        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }
        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }
        [Inject]
        public ShowDoubleUpInfoMessageSignal ShowDoubleUpInfoMessageSignal { get; set; }
        [Inject]
        public ShowInfoLineSignal ShowInfoLineSignal { get; set; }
        /// <summary>
        /// Shared counters this mediator both reads and writes. GratisTurns is decremented or
        /// incremented around transitions. ScatterWin and SumWin supply popup amounts, which are
        /// shown divided by 100. FreeGameWin drives the win display and the post-bonus state.
        /// IsGratis is cleared when the bonus ends.
        /// </summary>
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        /// <summary>
        /// Game flags consulted here. BlockReelsInBonus gates the reel lock and unlock. GameId
        /// selects popup layouts and the finish order. IsInBonus refines one popup case. IsInError
        /// and IsQuitting suppress the state changes that follow a fade.
        /// </summary>
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public NewFreeSpinsCountSignal NewFreeSpinsCountSignal { get; set; }
        [Inject]
        public ShowScatterPopupSignal ShowScatterPopupSignal { get; set; }
        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }
        [Inject]
        public ChangeStateToShowWinSignal ChangeStateToShowWinSignal { get; set; }
        [Inject]
        public BlockReelsSignal BlockReelsSignal { get; set; }
        [Inject]
        public PullSignal PullSignal { get; set; }
        [Inject]
        public SetFinalHelicopterSymbolsSignal SetFinalHelicopterSymbolsSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }
        [Inject]
        public ContinueBonusSignal ContinueBonusSignal { get; set; }
        [Inject]
        public EndGameSignal EndGameSignal { get; set; }
        [Inject]
        public WebChannelAGameSide Channel { get; set; }
        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }
        [Inject]
        public SetUpScatterSignal SetUpScatterSignal { get; set; }
        [Inject]
        public Assets.Slot_Assets.Scripts.TCP.APIParser APIParser { get; set; }
        [Inject]
        public PrepareBonusExitSignal PrepareBonusExitSignal { get; set; }
        [Inject]
        public HideFreeSpinsSignal HideFreeSpinsSignal { get; set; }
        [Inject]
        public BigWinSignal BigWinSignal { get; set; }
        [Inject]
        public MegaWinSignal MegaWinSignal { get; set; }
        [Inject]
        public ProposeResultAndStartRedBlackSignal ProposeResultAndStartRedBlackSignal { get; set; }
        [Inject]
        public RedBlackStartSignal RedBlackStartSignal { get; set; }

        //============================
        //FIELDS
        //============================
        BonusUI _view;
        /// <summary>
        /// True while the transition screen leads into the bonus and false when it leads out.
        /// OnFadeInFinished branches on this value, so it must be set before ShowTransitionScreen
        /// is called.
        /// </summary>
        private bool _isStarting;
        /// <summary>
        /// Arms the countdown in Update. OnStartBonusTransition sets it, and Update clears it in
        /// the frame the countdown passes zero.
        /// </summary>
        private bool _delayedBonusStart;
        /// <summary>
        /// Request flag for the entry popup. Update sets it once the countdown is below four
        /// seconds. Update and OnContinueBonus clear it.
        /// </summary>
        private bool _showScatterAndBonusPlane;
        /// <summary>
        /// Allows the entry popup to be built at most once per request. Update clears it after
        /// drawing and sets it again when a countdown ends.
        /// </summary>
        private bool _once = true;
        /// <summary>
        /// Seconds left before the entry transition opens. Start loads it from the view, and Update
        /// reloads it from the view each time the countdown passes zero, so every bonus waits the
        /// full delay.
        /// </summary>
        private float _bonusStartDelay;
        /// <summary>
        /// Popup container found by name beside this object. Its last child holds at least four
        /// panels: index 0 is filled by ShowBigWin, index 1 by the scatter popups, index 2 by the
        /// free-spin popups, and index 3 by ShowMegaWin. Each popup turns exactly one of them on.
        /// </summary>
        private GameObject _scatterAndBonusPlane;
        /// <summary>
        /// Optional credits text under the plane. It stays null when the plane or the child is
        /// missing, and every write to it checks for null first.
        /// </summary>
        private GameObject _scatterCreditsObject;
        /// <summary>
        /// Object tagged Header. It is hidden when an entry transition opens and shown again when
        /// the exit fade finishes. It holds whatever the last lookup returned, which may be null.
        /// </summary>
        private GameObject _header;
        /// <summary>
        /// Game state to restore after the entry fade. It is CanPlay for a fresh bonus, or the
        /// state handed to OnContinueBonus when a bonus resumes.
        /// </summary>
        private GameStates _previousState;

        //============================
        //EVENT HANDLING/MANAGEMENT
        //============================
        
        [Inject]
        public BonusUI View
        {
            // Write-only injection point that caches the view in the field. Everything else in the
            // mediator reads the field, so this must be injected before OnRegister subscribes to
            // the view's signal.
            set
            {
                _view = value;
            }
        }

        /// <summary>
        /// StrangeIoC calls this after injection. It subscribes ten injected signals and the view's
        /// fade-in signal. If any subscription throws, the remaining ones are skipped and the
        /// exception is only logged, so the mediator may then miss some events.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                StartBonusTransitionSignal.AddListener(OnStartBonusTransition);
                ExitBonusTransitionSignal.AddListener(OnExitBonusTransition);
                NewFreeSpinsCountSignal.AddListener(OnNewFreeSpinsCount);
                ShowScatterPopupSignal.AddListener(OnShowScatterPopup);
                PullSignal.AddListener(OnPull);
                ContinueBonusSignal.AddListener(OnContinueBonus);
                BigWinSignal.AddListener(OnBigWinSignal);
                MegaWinSignal.AddListener(OnMegaWinSignal);
                ProposeResultAndStartRedBlackSignal.AddListener(OnProposeResultAndStartRedBlack);
                RedBlackStartSignal.AddListener(OnRedBlackStart);
                // The view's fade-in signal is the only way into OnFadeInFinished, so entry and
                // exit both depend on this subscription.
                _view.FadeInFinishedSignal.AddListener(OnFadeInFinished);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors OnRegister one for one, so a removed mediator stops receiving dispatches. Any
        /// listener added in OnRegister needs a matching removal here, or the signal keeps a
        /// reference to a dead mediator.
        /// </summary>
        public override void OnRemove()
        {
            try
            {
                StartBonusTransitionSignal.RemoveListener(OnStartBonusTransition);
                ExitBonusTransitionSignal.RemoveListener(OnExitBonusTransition);
                NewFreeSpinsCountSignal.RemoveListener(OnNewFreeSpinsCount);
                ShowScatterPopupSignal.RemoveListener(OnShowScatterPopup);
                PullSignal.RemoveListener(OnPull);
                ContinueBonusSignal.RemoveListener(OnContinueBonus);
                BigWinSignal.RemoveListener(OnBigWinSignal);
                MegaWinSignal.RemoveListener(OnMegaWinSignal);
                ProposeResultAndStartRedBlackSignal.RemoveListener(OnProposeResultAndStartRedBlack);
                RedBlackStartSignal.RemoveListener(OnRedBlackStart);
                _view.FadeInFinishedSignal.RemoveListener(OnFadeInFinished);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Clears the popup before the red-black gamble. All four panels under the plane's last
        /// child are switched off, then the plane itself, so the next popup starts from an all-off
        /// set. The last child is found by counting children at call time, so a child added after
        /// the panel container would shift which object is addressed.
        /// </summary>
        void OnProposeResultAndStartRedBlack()
        {
            try
            {
                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).gameObject.SetActive(false);
                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).gameObject.SetActive(false);
                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).gameObject.SetActive(false);
                _scatterAndBonusPlane.SetActive(false);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Performs the same clearing as OnProposeResultAndStartRedBlack when the gamble reports a
        /// start. A false argument is only logged and leaves the popup as it is.
        /// </summary>
        void OnRedBlackStart(bool start)
        {
            try
            {
                if (start)
                {
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).gameObject.SetActive(false);
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).gameObject.SetActive(false);
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).gameObject.SetActive(false);
                    _scatterAndBonusPlane.SetActive(false);
                }
                else
                {
                    Debug.Log("OnRedBlackStart false");
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }


        //============================
        //METHODS
        //============================
        private void Start()
        {
            try
            {
                // Unity runs Start once, before this object's first Update. A fresh bonus
                // therefore restores CanPlay after the entry fade unless OnContinueBonus replaces
                // the value.
                _previousState = GameStates.CanPlay;
                // The view's delay is copied so that Update can count down a local value and later
                // reload it from the view.
                _bonusStartDelay = _view.BonusStartDelay;

                // Looks up ScatterAndBonusPlane under this object's parent, which makes it a
                // sibling. If it is not found, the field stays null and Update's popup step
                // returns early each frame.
                if (transform.parent.FindChild("ScatterAndBonusPlane") != null)
                {
                    _scatterAndBonusPlane = transform.parent.FindChild("ScatterAndBonusPlane").gameObject;
                }

                if (_scatterAndBonusPlane != null)
                {
                    // The credits text is searched for only when the plane exists. A missing child
                    // leaves the field null, which every writer tolerates.
                    _scatterCreditsObject = _scatterAndBonusPlane.FindChild("ScatterCreditsWon");
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Resumes a bonus from a saved state. It hides the header, locks the reels if configured,
        /// and opens the entry transition with _isStarting true. OnFadeInFinished then dispatches
        /// StartBonusSignal and restores previousState. Unlike the other handlers, it has no
        /// try/catch, so its exceptions reach the dispatcher.
        /// </summary>
        private void OnContinueBonus(GameStates previousState)
        {
            _previousState = previousState;
            Debug.Log("OnContinueBonus");

            // Looked up by tag on each resume. When no object carries the tag, _header becomes
            // null, so nothing is hidden now or restored at exit.
            _header = GameObject.FindGameObjectWithTag("Header");

            if (_header != null)
            {
                _header.SetActive(false);
            }

            if (GameModel.BlockReelsInBonus)
            {
                BlockReelsSignal.Dispatch(true);
            }

            // Set before ShowTransitionScreen so the fade-in that follows takes the entry branch
            // of OnFadeInFinished.
            _isStarting = true;
            _view.ShowTransitionScreen();

            // For ShowWinWithScatterInBonus the display is set after the fade instead, to
            // FreeGameWin minus ScatterWin. For every other state the current FreeGameWin is shown
            // now.
            if (_previousState != GameStates.ShowWinWithScatterInBonus)
            {
                WinUpdatedSignal.Dispatch(CreditAndWinModel.FreeGameWin);
            }

            // Cancels any pending entry-popup request so Update does not draw that popup over the
            // resumed bonus.
            _showScatterAndBonusPlane = false;

            // OnFadeInFinished adds one turn after every entry fade. Subtracting one here leaves
            // the count unchanged across the resume once the fade completes: for example, 3
            // becomes 2 here and 3 again after the fade.
            if (_previousState == GameStates.BonusFinishedWithScatterWin)
            {
                CreditAndWinModel.GratisTurns--;
            }

            // Both finished states also give back the extra turn. They then start
            // DelayedPrepareExitBonus, which dispatches PrepareBonusExitSignal three seconds
            // later.
            if (_previousState == GameStates.BonusFinishedWithWin || _previousState == GameStates.BonusFinished)
            {
                CreditAndWinModel.GratisTurns--;
                StartCoroutine(DelayedPrepareExitBonus(3f));
            }
        }

        /// <summary>
        /// Waits the given seconds of scaled game time, then dispatches PrepareBonusExitSignal. As
        /// a coroutine on this object, it stops without dispatching if the GameObject is
        /// deactivated or destroyed before the wait ends.
        /// </summary>
        IEnumerator DelayedPrepareExitBonus(float time)
        {
            yield return new WaitForSeconds(time);
            PrepareBonusExitSignal.Dispatch();
        }

        /// <summary>
        /// Runs every frame and does two jobs: it advances the entry countdown armed by
        /// OnStartBonusTransition, and it draws the entry popup once. Example with BonusStartDelay
        /// 6: after about two seconds the remaining time falls below 4 and the popup is drawn in
        /// that same frame. At six seconds the transition opens, the win display is zeroed and the
        /// timer reloads to 6.
        /// </summary>
        private void Update()
        {
            if (_delayedBonusStart)
            {
                _bonusStartDelay -= Time.deltaTime;

                try
                {
                    // Requests the popup once less than four seconds remain. If BonusStartDelay is
                    // 4 or less, this happens on the first counted frame.
                    if (_bonusStartDelay < 4)
                    {
                        if (!_showScatterAndBonusPlane)
                        {
                            _showScatterAndBonusPlane = true;      
                        }
                    }
					
                    // Countdown finished. The timer and flags are reset so a later
                    // OnStartBonusTransition can rearm them, then the transition screen opens, and
                    // its fade-in ends in OnFadeInFinished with _isStarting true.
                    if (_bonusStartDelay < 0)
                    {
                        _bonusStartDelay = _view.BonusStartDelay;
                        _delayedBonusStart = false;
                        _isStarting = true;
                        _view.ShowTransitionScreen();
                        // A fresh bonus starts with both the win display and FreeGameWin at zero,
                        // unlike a resumed one, which keeps FreeGameWin.
                        WinUpdatedSignal.Dispatch(0);
                        CreditAndWinModel.FreeGameWin = 0;
                        // Clearing the request in this same frame keeps the popup step below from
                        // running, and _once is restored for the next countdown.
                        _showScatterAndBonusPlane = false;
                        _once = true;

                        _header = GameObject.FindGameObjectWithTag("Header");

                        if (_header != null)
                        {
                            _header.SetActive(false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
                }
            }

            // Draws the entry popup at most once per request. When the plane is missing, the
            // method returns before clearing _once, so the check repeats every frame while the
            // request stands.
            if (_showScatterAndBonusPlane && _once)
            {
                try
                {
                        if (_scatterAndBonusPlane == null) { return; }
                        _once = false;

                        _scatterAndBonusPlane.SetActive(true);

                        GameObject freeSpins2 = _scatterAndBonusPlane.FindChild("FreeSpinsWon2");

                            // Equivalent to "no scatter win, or GameId 8 or 10". Those cases get
                            // the free-spins-only layout, and every other case gets the
                            // scatter-and-bonus layout in the else branch.
                            if (CreditAndWinModel.ScatterWin == 0 || (CreditAndWinModel.ScatterWin != 0 && (GameModel.GameId == 8 || GameModel.GameId == 10)))
                            {
                                _scatterAndBonusPlane.FindChild("FreeSpinsWon").SetActive(true);

                                if (freeSpins2 != null)
                                {
                                    freeSpins2.SetActive(false);
                                }

                                

                                // The plain text shows the total GratisTurns formatted with the
                                // invariant culture, so the digits never depend on the device
                                // locale.
                                _scatterAndBonusPlane.FindChild("FreeSpinsWon").GetComponent<TextMesh>().text = CreditAndWinModel.GratisTurns.ToString(CultureInfo.InvariantCulture);
                                if (_scatterCreditsObject != null)
                                {
                                    _scatterCreditsObject.GetComponent<TextMesh>().text = string.Empty;
                                }

                                if (freeSpins2 != null)
                                {
                                    freeSpins2.SetActive(false);
                                }
                                
                                Debug.Log("=================== NOVI EFEKTI Update if (_showScatterAndBonusPlane && _once) ===================== ovooooo je samo scatter");

                                // Only panel 2 is switched on. Its free-spin row is centred at the
                                // origin, and both free-spin texts take the total turn count.
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).gameObject.SetActive(false);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).gameObject.SetActive(true);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).gameObject.SetActive(false);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins.transform.parent.localPosition = new Vector3(0f, 0f, 0f);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins.text = "Free spins : " + CreditAndWinModel.GratisTurns.ToString(CultureInfo.InvariantCulture);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins2.text = CreditAndWinModel.GratisTurns.ToString(CultureInfo.InvariantCulture);

                                // In this branch a nonzero scatter win is only possible for GameId
                                // 8 or 10. The amount is divided by 100 and shown with two
                                // decimals, so 1250 becomes 12.50.
                                if (CreditAndWinModel.ScatterWin != 0)
                                {
                                    Debug.Log("ako je dobitak > 0");
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins.transform.parent.localPosition = new Vector3(0f, 0f, 0f);
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().coins.gameObject.SetActive(true);
                                    // Formatted with the current culture, unlike the turn counts,
                                    // so the decimal separator follows the device setting while
                                    // the length stays the same.
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.text = string.Format("{0:0.00}", (double)CreditAndWinModel.ScatterWin / 100);
                                    // The panel's x position depends on the text length, with
                                    // longer amounts getting a smaller x: 3 gives 0.41, 4 gives
                                    // 0.35, 5 gives 0.3, 6 gives 0.2, 7 gives 0.15 and 8 gives
                                    // 0.1. Any other length keeps the current x, and y and z are
                                    // always kept. Example: 1250 is shown as 12.50, which has
                                    // length 5, so x becomes 0.3.
                                    int len = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.text.Length;
                                    var pos = new Vector3();
                                    pos = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition;
                                    if (len == 3)
                                    {
                                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.41f, pos.y, pos.z);
                                    }
                                    else if (len == 4)
                                    {
                                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.35f, pos.y, pos.z);
                                    }
                                    else if (len == 5)
                                    {
                                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.3f, pos.y, pos.z);
                                    }
                                    else if (len == 6)
                                    {
                                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.2f, pos.y, pos.z);
                                    }
                                    else if (len == 7)
                                    {
                                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.15f, pos.y, pos.z);
                                    }
                                    else if (len == 8)
                                    {
                                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.1f, pos.y, pos.z); 
                                    }
                                }
                                else
                                {
                                    Debug.Log("ako je dobitak == 0");
                                    // Without a coin amount, the coin text is emptied, the coin
                                    // object is hidden, and the free-spin row is placed at y 0.2
                                    // instead of 0.
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.text = string.Empty;
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().coins.gameObject.SetActive(false);
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins.transform.parent.localPosition = new Vector3(0f, 0.2f, 0f);
                                }

                                // The Background child's material texture is swapped to the
                                // JustBonus texture held by its ChangePopupBackground component.
                                // The material is per renderer, so only this popup's background
                                // changes.
                                _scatterAndBonusPlane.FindChild("Background").GetComponent<Renderer>().material.mainTexture = _scatterAndBonusPlane.FindChild("Background").GetComponent<ChangePopupBackground>().JustBonus;
                                
                            }
                            else //starting likovi za scater i bonus u regularnom delu
                            {
                                // Scatter-and-bonus layout. The credits text and panel 2 both show
                                // ScatterWin, and the coin object is always switched on here.
                                if (_scatterCreditsObject != null)
                                {
                                    _scatterCreditsObject.GetComponent<TextMesh>().text = string.Format("{0:0.00}", (double)CreditAndWinModel.ScatterWin / 100);
                                }

                                _scatterAndBonusPlane.FindChild("FreeSpinsWon").SetActive(false);

                                if (freeSpins2 != null)
                                {
                                    freeSpins2.SetActive(true);
                                    freeSpins2.GetComponent<TextMesh>().text = CreditAndWinModel.GratisTurns.ToString(CultureInfo.InvariantCulture);
                                }       

                                if (freeSpins2 != null)
                                {
                                    freeSpins2.SetActive(false);
                                }
                                
                                Debug.Log("=================== NOVI EFEKTI Update else (_showScatterAndBonusPlane && _once) ===================== ovo je scatter and bonus u regularnom delu");

                                // Only panel 2 is switched on, as in the first layout, but the
                                // coin row is filled instead of being cleared.
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).gameObject.SetActive(false);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).gameObject.SetActive(true);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).gameObject.SetActive(false);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins.transform.parent.localPosition = new Vector3(0f, 0f, 0f);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().coins.gameObject.SetActive(true);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins.text = "Free spins : " + CreditAndWinModel.GratisTurns.ToString(CultureInfo.InvariantCulture);
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins2.text = CreditAndWinModel.GratisTurns.ToString(CultureInfo.InvariantCulture);
                                // The amount uses the same divide-by-100 formatting, and the
                                // length-to-x table below matches the first layout's.
                                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.text = string.Format("{0:0.00}", (double)CreditAndWinModel.ScatterWin / 100);
                                int len = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.text.Length;
                                var pos = new Vector3();
                                pos = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition;
                                if (len == 3)
                                {
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.41f, pos.y, pos.z);
                                }
                                else if (len == 4)
                                {
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.35f, pos.y, pos.z);
                                }
                                else if (len == 5)
                                {
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.3f, pos.y, pos.z);
                                }
                                else if (len == 6)
                                {
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.2f, pos.y, pos.z);
                                }
                                else if (len == 7)
                                {
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.15f, pos.y, pos.z);
                                }
                                else if (len == 8)
                                {
                                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.1f, pos.y, pos.z);
                                }

                                // Uses the ScaterAndBonus texture from the same
                                // ChangePopupBackground component.
                                _scatterAndBonusPlane.FindChild("Background").GetComponent<Renderer>().material.mainTexture = _scatterAndBonusPlane.FindChild("Background").GetComponent<ChangePopupBackground>().ScaterAndBonus; 
                            }
                    
                }
                catch (Exception ex)
                {
                    UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
                }
            }

        }

        /// <summary>
        /// The new count passed in is not read. The popup derives its numbers from
        /// CreditAndWinModel and stays up for five seconds.
        /// </summary>
        private void OnNewFreeSpinsCount(int freeSpins)
        {
            StartCoroutine(ShowScatterAndBonusPlane(5f));
        }

        /// <summary>
        /// Shows the scatter-only popup for five seconds. The coroutine needs the plane found in
        /// Start.
        /// </summary>
        private void OnShowScatterPopup()
        {
            StartCoroutine(ShowScatter(5f));
        }

            /// <summary>
            /// Switches on panel 1 with ScatterWin and the JustScatter background, waits, then
            /// hides the whole plane. Each popup coroutine hides the plane when its own wait ends,
            /// whichever popup is showing at that moment.
            /// </summary>
            private IEnumerator ShowScatter(float time)
            {
                _scatterAndBonusPlane.SetActive(true);

                if (_scatterCreditsObject != null)
                {
                    _scatterCreditsObject.GetComponent<TextMesh>().text = string.Format("{0:0.00}", (double)CreditAndWinModel.ScatterWin / 100);
                }

                GameObject freeSpins2 = _scatterAndBonusPlane.FindChild("FreeSpinsWon2");

                _scatterAndBonusPlane.FindChild("FreeSpinsWon").SetActive(false);
                if (freeSpins2 != null)
                {
                    freeSpins2.SetActive(false);
                }


                
                    Debug.Log("=================== NOVI EFEKTI IEnumerator ShowScatter ===================== Ovo je samo bonus dok traju besplatni spinovi kao i u regularnom delu");

                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).gameObject.SetActive(true);
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).gameObject.SetActive(false);
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).gameObject.SetActive(false);
                    // ScatterWin is divided by 100 and given two decimals; for example, 50 becomes
                    // 0.50, length 4, so the panel's x is set to 0.35 below.
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.text = string.Format("{0:0.00}", (double)CreditAndWinModel.ScatterWin / 100);
                    int len = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.text.Length;
                    var pos = new Vector3();
                    pos = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition;
                    if (len == 3)
                    {
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.41f, pos.y, pos.z);
                    }
                    else if (len == 4)
                    {
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.35f, pos.y, pos.z);
                    }
                    else if (len == 5)
                    {
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.3f, pos.y, pos.z);
                    }
                    else if (len == 6)
                    {
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.2f, pos.y, pos.z);
                    }
                    else if (len == 7)
                    {
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.15f, pos.y, pos.z);
                    }
                    else if (len == 8)
                    {
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.1f, pos.y, pos.z);
                    }
                    // The background texture comes from the ChangePopupBackground component on the
                    // Background child.
                    _scatterAndBonusPlane.FindChild("Background").GetComponent<Renderer>().material.mainTexture = _scatterAndBonusPlane.FindChild("Background").GetComponent<ChangePopupBackground>().JustScatter; 


                yield return new WaitForSeconds(time);

                _scatterAndBonusPlane.SetActive(false);
            }

        /// <summary>
        /// Popup shown when the free-spin count changes. The number of turns displayed is
        /// GratisTurns minus PreviousGratisTurns plus one; for example, 15 and 5 give 11. The plane
        /// is hidden again after the wait.
        /// </summary>
        private IEnumerator ShowScatterAndBonusPlane(float time)
        {
            _scatterAndBonusPlane.SetActive(true);
            int gratisTurns = CreditAndWinModel.GratisTurns - CreditAndWinModel.PreviousGratisTurns;
            gratisTurns++;

            GameObject freeSpins2 = _scatterAndBonusPlane.FindChild("FreeSpinsWon2");
            GameObject background = _scatterAndBonusPlane.FindChild("Background");
            GameObject freeSpinsWon = _scatterAndBonusPlane.FindChild("FreeSpinsWon");

            // Same split as in Update: no scatter win, or GameId 8 or 10, takes the first branch,
            // and anything else shows the scatter-and-bonus layout.
            if (CreditAndWinModel.ScatterWin == 0 || (CreditAndWinModel.ScatterWin != 0 && (GameModel.GameId == 8 || GameModel.GameId == 10)))
            {
                 if (freeSpins2 != null)
                 {
                   freeSpins2.SetActive(false);
                 }
                freeSpinsWon.SetActive(false);

                 string gratisTurnsNo = gratisTurns.ToString(CultureInfo.InvariantCulture);


                 if (_scatterCreditsObject != null)
                 {
                   _scatterCreditsObject.GetComponent<TextMesh>().text = string.Empty;
                 }

                 // Both cases switch on panel 1 with ScatterWin, which here is zero unless GameId
                 // is 8 or 10. GameId 15 during a bonus gets the BonusInBonus background, and
                 // every other case gets JustBonus.
                 if (GameModel.GameId == 15 && GameModel.IsInBonus)
                 {
                        Debug.Log("=================== NOVI EFEKTI IEnumerator ShowScatterAndBonusPlane  1 =====================");
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).gameObject.SetActive(true);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.text = string.Format("{0:0.00}", (double)CreditAndWinModel.ScatterWin / 100);
                        // The length-to-x table is the same as elsewhere; for example, 0 is shown
                        // as 0.00, length 4, so x becomes 0.35.
                        int len = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.text.Length;
                        var pos = new Vector3();
                        pos = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition;
                        if (len == 3)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.41f, pos.y, pos.z);
                        }
                        else if (len == 4)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.35f, pos.y, pos.z);
                        }
                        else if (len == 5)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.3f, pos.y, pos.z);
                        }
                        else if (len == 6)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.2f, pos.y, pos.z);
                        }
                        else if (len == 7)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.15f, pos.y, pos.z);
                        }
                        else if (len == 8)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.1f, pos.y, pos.z);
                        }
                        background.GetComponent<Renderer>().material.mainTexture = background.GetComponent<ChangePopupBackground>().BonusInBonus;
                        freeSpinsWon.SetActive(false);
                 }
                 else
                 {
                        Debug.Log("=================== NOVI EFEKTI IEnumerator ShowScatterAndBonusPlane 2 ===================== ovo je scatter unutar bonusa");

                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).gameObject.SetActive(true);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.text = string.Format("{0:0.00}", (double)CreditAndWinModel.ScatterWin / 100);
                        int len = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.text.Length;
                        var pos = new Vector3();
                        pos = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition;
                        if (len == 3)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.41f, pos.y, pos.z);
                        }
                        else if (len == 4)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.35f, pos.y, pos.z);
                        }
                        else if (len == 5)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.3f, pos.y, pos.z);
                        }
                        else if (len == 6)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.2f, pos.y, pos.z);
                        }
                        else if (len == 7)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.15f, pos.y, pos.z);
                        }
                        else if (len == 8)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).GetComponent<WinAnimRefYouWonReg>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.1f, pos.y, pos.z);
                        }
                        background.GetComponent<Renderer>().material.mainTexture = background.GetComponent<ChangePopupBackground>().JustBonus;
                    }
                                
                }
            else
            {
                    // Scatter win together with new free spins. The credits text shows ScatterWin.
                    if (_scatterCreditsObject != null)
                    {
                      _scatterCreditsObject.GetComponent<TextMesh>().text = string.Format("{0:0.00}", (double)CreditAndWinModel.ScatterWin / 100);
                    }
                
                    freeSpinsWon.SetActive(false);

                    if (freeSpins2 != null)
                    {
                        freeSpins2.SetActive(true);
                        freeSpins2.GetComponent<TextMesh>().text = gratisTurns.ToString(CultureInfo.InvariantCulture);
                    }

                    if (freeSpins2 != null)
                    {
                        freeSpins2.SetActive(false);
                    }
                    
                        Debug.Log("=================== NOVI EFEKTI IEnumerator ShowScatterAndBonusPlane 3 =====================");

                        // Panel 2 shows the derived turn count, the coin row and ScatterWin, on
                        // the ScaterAndBonus background.
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).gameObject.SetActive(true);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins.transform.parent.localPosition = new Vector3(0f, 0f, 0f);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().coins.gameObject.SetActive(true);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins.text = "Free spins : " + gratisTurns.ToString(CultureInfo.InvariantCulture);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().FreeSpins2.text = gratisTurns.ToString(CultureInfo.InvariantCulture);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.text = string.Format("{0:0.00}", (double)CreditAndWinModel.ScatterWin / 100);
                        int len = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.text.Length;
                        var pos = new Vector3();
                        pos = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition;
                        if (len == 3)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.41f, pos.y, pos.z);
                        }
                        else if (len == 4)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.35f, pos.y, pos.z);
                        }
                        else if (len == 5)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.3f, pos.y, pos.z);
                        }
                        else if (len == 6)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.2f, pos.y, pos.z);
                        }
                        else if (len == 7)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.15f, pos.y, pos.z);
                        }
                        else if (len == 8)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).GetComponent<WinAnimRefYouWonBonus>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.1f, pos.y, pos.z);
                        }
                        background.GetComponent<Renderer>().material.mainTexture = background.GetComponent<ChangePopupBackground>().ScaterAndBonus; 
            }


            // The plane stays visible for the given seconds of scaled time unless OnPull or
            // another coroutine hides it first.
            yield return new WaitForSeconds(time);

            _scatterAndBonusPlane.SetActive(false);
        }

        /// <summary>
        /// Arms the bonus entry. It resets the state to restore to CanPlay, disables the buttons,
        /// locks the reels when configured, starts Update's countdown and plays the BonusWin sound.
        /// The transition screen itself opens only when the countdown passes zero.
        /// </summary>
        private void OnStartBonusTransition()
        {
            try
            {
                _previousState = GameStates.CanPlay;                
                ButtonEnableSignal.Dispatch(false);

                if (GameModel.BlockReelsInBonus)
                {
                    BlockReelsSignal.Dispatch(true);
                }

                _delayedBonusStart = true;

                this.PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.BonusWin });
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnExitBonusTransition()
        {
            try
            {
                // The end-game signal is skipped only in the scene named Game_3_FruitsAndStars.
                // Every scene still opens the exit transition.
                if (SceneManager.GetActiveScene().name != "Game_3_FruitsAndStars")
                {
                    this.EndGameSignal.Dispatch();
                }

                // Set before ShowTransitionScreen so its fade-in takes the exit branch of
                // OnFadeInFinished.
                _isStarting = false;
                _view.ShowTransitionScreen();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Hides the popup as soon as the reels are pulled. Any popup coroutine still waiting will
        /// hide the plane again later, which changes nothing.
        /// </summary>
        private void OnPull()
        {
            _scatterAndBonusPlane.SetActive(false);      
        }

        /// <summary>
        /// Called when the view's fade-in ends. The entry branch starts the bonus and restores the
        /// saved state. The exit branch finishes the bonus and chooses the next state. Both
        /// branches end by hiding the transition screen.
        /// </summary>
        private void OnFadeInFinished()
        {
            try
            {
                if (_isStarting)
                {
                    Debug.Log("OnFadeInFinished");
                    StartBonusSignal.Dispatch();

                    // Checked before the increment: with one turn or fewer, the free-spin display
                    // is hidden, and then a turn is added. For example, 1 hides the display and
                    // becomes 2.
                    if (CreditAndWinModel.GratisTurns <= 1)
                    {
                        Debug.Log("HideFreeSpinsSignal");
                        HideFreeSpinsSignal.Dispatch();
                    }
                    CreditAndWinModel.GratisTurns++;

                    // The plane is looked up again by name instead of through the cached field and
                    // then hidden, so no popup stays visible when the bonus starts.
                    var pl= transform.parent.FindChild("ScatterAndBonusPlane");
                    if (pl != null)
                    {
                        var plane=pl.gameObject;
                        if (plane != null)
                        {
                            plane.SetActive(false);
                        }
                    }


                    // The saved state is restored only when the game is neither in error nor
                    // quitting. For the two scatter states the scatter is set up again, SumWin
                    // gains ScatterWin, and the display shows FreeGameWin minus ScatterWin; for
                    // example, 500 and 200 show 300.
                    if (!GameModel.IsInError && !GameModel.IsQuitting)
                    {
                        ChangeGameStateSignal.Dispatch(_previousState);

                        if (_previousState == GameStates.ShowWinWithScatterInBonus || _previousState == GameStates.BonusFinishedWithScatterWin)
                        {                        
                            Debug.Log("ccccccccccccccccc");
                            ShowScatterSignal.Dispatch();
                            SetUpScatterSignal.Dispatch();
                            CreditAndWinModel.SumWin = CreditAndWinModel.SumWin + CreditAndWinModel.ScatterWin;
                            WinUpdatedSignal.Dispatch(CreditAndWinModel.FreeGameWin - CreditAndWinModel.ScatterWin);
                        }
                    }
                }
                else
                {
                    if (_header != null)
                    {
                        _header.SetActive(true);
                    }

                    // The order differs by game. For Alpinist the reels unlock before
                    // FinishBonusSignal and the final helicopter symbols are set afterwards. Other
                    // games finish first and then unlock.
                    if (GameModel.GameId != GameIds.Alpinist)
                    {
                        FinishBonusSignal.Dispatch();

                         if (GameModel.BlockReelsInBonus)
                         {
                             BlockReelsSignal.Dispatch(false);
                         }
                    }
                    else
                    {
                        if (GameModel.BlockReelsInBonus)
                        {
                            BlockReelsSignal.Dispatch(false);
                        }

                        FinishBonusSignal.Dispatch();
                        SetFinalHelicopterSymbolsSignal.Dispatch();
                    }

                    // The bonus flag is cleared even on error or quit, because only the state
                    // change below is guarded.
                    CreditAndWinModel.IsGratis = false;

                    if (!GameModel.IsInError && !GameModel.IsQuitting)
                    {
                        // A positive FreeGameWin records BonusFinishedWithWin and moves to showing
                        // the win. Zero records BonusFinished and returns to the playable state.
                        if (CreditAndWinModel.FreeGameWin > 0)
                        {
                            GameModel.PreviousGameState = GameStates.BonusFinishedWithWin;
                            ChangeStateToShowWinSignal.Dispatch();
                        }
                        else
                        {
                            GameModel.PreviousGameState = GameStates.BonusFinished;
                            ChangeStateToCanPlaySignal.Dispatch();
                        }
                    }

                    // The info line and the double-up message are dispatched on every exit,
                    // including error and quit.
                    ShowInfoLineSignal.Dispatch();
                    ShowDoubleUpInfoMessageSignal.Dispatch();
                }

                // Uncovers the screen in both branches. It runs after all dispatches, so listeners
                // act while the transition screen is still up.
                _view.HideTransitionScreen();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Starts the five-second big-win popup. The try block wraps the start of the coroutine.
        /// </summary>
        private void OnBigWinSignal()
        {
            try
            {
                StartCoroutine(ShowBigWin(5f));
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
            /// <summary>
            /// Big-win popup. It switches on panel 0 and shows SumWin rather than ScatterWin,
            /// divided by 100, in both the panel and the credits text, with the JustScatter
            /// background.
            /// </summary>
            private IEnumerator ShowBigWin(float time)
            {
                _scatterAndBonusPlane.SetActive(true);
                if (_scatterCreditsObject != null)
                {
                    _scatterCreditsObject.GetComponent<TextMesh>().text = string.Format("{0:0.00}", (double)CreditAndWinModel.SumWin / 100);
                }
                GameObject freeSpins2 = _scatterAndBonusPlane.FindChild("FreeSpinsWon2");

                _scatterAndBonusPlane.FindChild("FreeSpinsWon").SetActive(false);
                if (freeSpins2 != null)
                {
                    freeSpins2.SetActive(false);
                }
                         Debug.Log("=================== ShowBigWin =====================");
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).gameObject.SetActive(true);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).gameObject.SetActive(false);
                        _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).GetComponent<WinAnimRefBigWin>().CoinsWon.text = string.Format("{0:0.00}", (double)CreditAndWinModel.SumWin / 100);
                        // The length-to-x table is the same as in the other popups; for example,
                        // SumWin 123456 is shown as 1234.56, length 7, so x becomes 0.15.
                        int len = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).GetComponent<WinAnimRefBigWin>().CoinsWon.text.Length;
                        var pos = new Vector3();
                        pos = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition;
                        if (len == 3)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.41f, pos.y, pos.z);
                        }
                        else if (len == 4)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.35f, pos.y, pos.z);
                        }
                        else if (len == 5)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.3f, pos.y, pos.z);
                        }
                        else if (len == 6)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.2f, pos.y, pos.z);
                        }
                        else if (len == 7)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.15f, pos.y, pos.z);
                        }
                        else if (len == 8)
                        {
                            _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.1f, pos.y, pos.z); 
                        }
                        _scatterAndBonusPlane.FindChild("Background").GetComponent<Renderer>().material.mainTexture = _scatterAndBonusPlane.FindChild("Background").GetComponent<ChangePopupBackground>().JustScatter; 

                yield return new WaitForSeconds(time);

                _scatterAndBonusPlane.SetActive(false);
            }

        /// <summary>
        /// Starts the five-second mega-win popup.
        /// </summary>
        private void OnMegaWinSignal()
        {
            try
            {
                StartCoroutine(ShowMegaWin(5f));
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

            /// <summary>
            /// Same steps as ShowBigWin, except that panel 3 is switched on. That panel carries the
            /// same WinAnimRefBigWin component type, so the same fields are filled.
            /// </summary>
            private IEnumerator ShowMegaWin(float time)
            {
                _scatterAndBonusPlane.SetActive(true);
                if (_scatterCreditsObject != null)
                {
                    _scatterCreditsObject.GetComponent<TextMesh>().text = string.Format("{0:0.00}", (double)CreditAndWinModel.SumWin / 100);
                }

                GameObject freeSpins2 = _scatterAndBonusPlane.FindChild("FreeSpinsWon2");

                _scatterAndBonusPlane.FindChild("FreeSpinsWon").SetActive(false);
                if (freeSpins2 != null)
                {
                    freeSpins2.SetActive(false);
                }

                Debug.Log("=================== ShowMegaWin =====================");
                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(1).gameObject.SetActive(false);
                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(2).gameObject.SetActive(false);
                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).gameObject.SetActive(true);
                _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).GetComponent<WinAnimRefBigWin>().CoinsWon.text = string.Format("{0:0.00}", (double)CreditAndWinModel.SumWin / 100);
                // Same length-to-x table; for example, SumWin 99999999 is shown as 999999.99,
                // length 9, so the x position is left unchanged.
                int len = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).GetComponent<WinAnimRefBigWin>().CoinsWon.text.Length;
                var pos = new Vector3();
                pos = _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition;
                if (len == 3)
                {
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.41f, pos.y, pos.z);
                }
                else if (len == 4)
                {
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.35f, pos.y, pos.z);
                }
                else if (len == 5)
                {
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.3f, pos.y, pos.z);
                }
                else if (len == 6)
                {
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.2f, pos.y, pos.z);
                }
                else if (len == 7)
                {
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.15f, pos.y, pos.z);
                }
                else if (len == 8)
                {
                    _scatterAndBonusPlane.transform.GetChild(_scatterAndBonusPlane.transform.childCount - 1).GetChild(3).GetComponent<WinAnimRefBigWin>().CoinsWon.transform.parent.transform.localPosition = new Vector3(0.1f, pos.y, pos.z);
                }
                    // Like ShowBigWin, the mega-win popup uses the JustScatter background texture.
                    _scatterAndBonusPlane.FindChild("Background").GetComponent<Renderer>().material.mainTexture = _scatterAndBonusPlane.FindChild("Background").GetComponent<ChangePopupBackground>().JustScatter; 

                yield return new WaitForSeconds(time);

                _scatterAndBonusPlane.SetActive(false);
            }
    }
}
