/*
 * Turns raw key and wheel events from the InputUI view into game signals, letting each key through
 * only when its enable flag and the relevant GameModel and CreditAndWinModel conditions allow it.
 * The flags are rebuilt from per-state whitelists whenever the game state changes. Bet,
 * start-button, double-up and bulk enable signals then adjust them as they arrive. Update runs two
 * timers: a Space cooldown that only counts down in Poker, and a 0.3 second delay after which
 * Space is turned on or off against the player's credit. Space fires the start behaviour supplied
 * by the most recent game state.
 */
namespace Assets.Scripts._Views.Mediators.Core
{
    using System;
    using _Controllers.Signals;
    using _Models;
    using _Views.Signals;
    using _Views.UIs.Core;
    using Enums;
    using GameStates;
    using strange.extensions.mediation.impl;
    using strange.extensions.signal.impl;
    using UnityEngine;
    using Utilities;
    public class InputUIMediator : Mediator
    {
        /// <summary>
        /// Seconds to wait after entering a playable state before Space is checked against credit;
        /// also the value the countdown is reset to once it elapses.
        /// </summary>
        private const float EnableStartDelay = 0.3f;
        /// <summary>
        /// Per-key enable flags. OnInput reads each one as a gate, and several handlers write them;
        /// the last handler to run wins, so the order in which signals arrive decides the final
        /// value.
        /// </summary>
        private bool _isScrollEnabled;
        private bool _isSpaceEnabled;
        private bool _isAKeyEnabled;
        private bool _isBKeyEnabled;
        private bool _isRKeyEnabled;
        private bool _isLKeyEnabled;
        private bool _isEKeyEnabled;
        private bool _isMKeyEnabled;
        private bool _isDoubleUpButtonEnabled;
        /// <summary>
        /// Signal taken from the latest game state, which Space dispatches to start the next
        /// action. When it is null, a Space press only starts the cooldown.
        /// </summary>
        private Signal _startBehavior;
        private InputUI _view;
        /// <summary>
        /// Set when a playable state arrives; while it is true, Update counts _enableStartDelay
        /// down and then checks credit.
        /// </summary>
        private bool _delayedEnable;
        private GameStates _currentGameState;
        /// <summary>
        /// Space cooldown in seconds. Each accepted Space press sets it to 2.5, and Space is
        /// refused while it is above zero.
        /// </summary>
        private float _spaceDelay;
        /// <summary>
        /// Countdown for the delayed enable. A second playable state arriving mid-countdown does
        /// not reset it, so the check runs once the first 0.3 seconds have passed.
        /// </summary>
        private float _enableStartDelay = EnableStartDelay;

        #region Injections

        [Inject]
        public MoveCameraSignal MoveCameraSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public ToggleAutoPlaySignal ToggleAutoPlaySignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        
        [Inject]
        public RedBlackStartSignal RedBlackStartSignal { get; set; }

        [Inject]
        public ChangeBetSignal ChangeBetSignal { get; set; }

        [Inject]
        public GetGameMetricsSignal GetGameMetricsSignal { get; set; }

        [Inject]
        public TestMessageSignal TestMessageSignal { get; set; }

        [Inject]
        public ChangeLineSignal ChangeLineSignal { get; set; }

        [Inject]
        public EnableDoubleUpButtonsSignal EnableDoubleUpButtonsSignal { get; set; }

        [Inject]
        public ShowDoubleUpButtonSignal ShowDoubleUpButtonSignal { get; set; }

        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public MuteSignal MuteSignal { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public DismissAndReturnSignal DismissAndReturnSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public ProposeResultAndStartRedBlackSignal ProposeResultAndStartRedBlackSignal { get; set; }
        
        [Inject]
        public EnableStartButton EnableStartButton { get; set; }

        [Inject]
        public StartButtonClickedSignal StartButtonClickedSignal { get; set; }

        [Inject]
        public SetMaxBetSignal SetMaxBetSignal { get; set; }

        [Inject]
        public SetMaxLinesSignal SetMaxLinesSignal { get; set; }

        [Inject]
        public ChangeSpecificLineSignal ChangeSpecificLineSignal { get; set; }

        [Inject]
        public PokerModel PokerModel { get; set; }

        /// <summary>
        /// Setter-only injection; the view is kept so that OnRegister and OnRemove can attach to
        /// and detach from its InputSignal.
        /// </summary>
        [Inject]
        public InputUI View
        {
            set { this._view = value; }
        }

        #endregion

        /// <summary>
        /// Attaches every handler, and OnRemove detaches the same set; a handler left attached
        /// would keep receiving signals after removal. Any exception is logged, and the
        /// subscriptions after the failing one are skipped.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                this._view.InputSignal.AddListener(this.OnInput);
                this.GameStateChangedSignal.AddListener(this.OnGameStateChanged);
                this.EnableDoubleUpButtonsSignal.AddListener(this.OnEnableDoubleUpButtons);
                this.ShowDoubleUpButtonSignal.AddListener(this.OnShowDoubleUpButton);
                this.ButtonEnableSignal.AddListener(this.OnButtonEnable);
                this.StartBonusTransitionSignal.AddListener(this.OnStartBonusTransition);
                this.TotalBetUpdatedSignal.AddListener(this.OnTotalBetChanged);
                this.EnableStartButton.AddListener(this.OnEnableStart);
                // Space dispatches StartButtonClickedSignal itself, so this subscription also
                // receives the mediator's own start presses.
                this.StartButtonClickedSignal.AddListener(OnStartButtonClicked);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                this._view.InputSignal.RemoveListener(this.OnInput);
                this.GameStateChangedSignal.RemoveListener(this.OnGameStateChanged);
                this.EnableDoubleUpButtonsSignal.RemoveListener(this.OnEnableDoubleUpButtons);
                this.ShowDoubleUpButtonSignal.RemoveListener(this.OnShowDoubleUpButton);
                this.ButtonEnableSignal.RemoveListener(this.OnButtonEnable);
                this.StartBonusTransitionSignal.RemoveListener(this.OnStartBonusTransition);
                this.TotalBetUpdatedSignal.RemoveListener(this.OnTotalBetChanged);
                this.EnableStartButton.RemoveListener(this.OnEnableStart);
                this.StartButtonClickedSignal.RemoveListener(OnStartButtonClicked);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Ticks the Space cooldown and the delayed start enable once per frame.
        /// </summary>
        private void Update()
        {
            // The cooldown only counts down in Poker. Example: after a press sets it to 2.5, about
            // 2.5 seconds of frame time must pass before Space is accepted again.
            if (this._spaceDelay > 0.0f && GameModel.GameId == GameIds.Poker)
            {
                this._spaceDelay -= Time.deltaTime;
            }

            // In any other game the cooldown is cleared on every frame, so the 2.5 set by a press
            // lasts at most until the next Update.
            if (GameModel.GameId != GameIds.Poker)
            {
                this._spaceDelay = 0.0f;

            }
            if (_delayedEnable == true)
            {
                _enableStartDelay -= Time.deltaTime;
                // Example: at 60 frames per second, the countdown drops below zero about 18 frames
                // after the flag is set.
                if (_enableStartDelay < 0)
                {
                    try
                    {
                        // Reset before the checks, so the next delayed enable starts from the full
                        // 0.3 seconds even if a check throws.
                        _enableStartDelay = EnableStartDelay;
                        _delayedEnable = false;
                        // Credit that covers the total bet, or a bonus or free round, turns Space
                        // on. The A key is not turned on here; it keeps whatever
                        // OnGameStateChanged gave it.
                        if (this.CreditAndWinModel.CurrentCredit >= this.CreditAndWinModel.TotalBet || this.CreditAndWinModel.IsBonus || this.CreditAndWinModel.IsGratis)
                        {
                            _isSpaceEnabled = true;
                        }

                        // This is the exact complement of the check above, so exactly one branch
                        // applies. Example: credit 50, total bet 100, no bonus and no free round
                        // turns both Space and A off.
                        if (this.CreditAndWinModel.CurrentCredit < this.CreditAndWinModel.TotalBet && !this.CreditAndWinModel.IsBonus && !this.CreditAndWinModel.IsGratis)
                        {
                            _isSpaceEnabled = false;
                            _isAKeyEnabled = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
                    }
                    
                }
            }
        }

        /// <summary>
        /// Unlike the other credit checks, this one ignores bonus and free rounds. Space and A stay
        /// off unless credit covers the total bet and the caller asks to enable. Example: credit
        /// 100, bet 100 and enable true turn both on.
        /// </summary>
        private void OnEnableStart(bool enable)
        {
            if (this.CreditAndWinModel.CurrentCredit >= this.CreditAndWinModel.TotalBet && enable)
            {
                _isSpaceEnabled = true;
                _isAKeyEnabled = true;
            }
            else
            {
                _isSpaceEnabled = false;
                _isAKeyEnabled = false;
            }
        }
        /// <summary>
        /// Runs on each Space start, including those sent by this mediator, so B is off while the
        /// started action plays out.
        /// </summary>
        private void OnStartButtonClicked()
        {
            _isBKeyEnabled = false;
        }
        #region GameState Events

        /// <summary>
        /// Rebuilds every key flag from the new state and stores its start behaviour. Each flag is
        /// a whitelist of states, so any state not listed turns that key off.
        /// </summary>
        private void OnGameStateChanged(IState state)
        {
            try
            {
                _currentGameState = state.GameStateType;
                // Playable states keep Space off for now and leave the decision to the delayed
                // credit check in Update.
                if (_currentGameState == Enums.GameStates.CanPlay || _currentGameState == Enums.GameStates.FirstHandNoWin ||
                    _currentGameState == Enums.GameStates.FirstHandWin || _currentGameState == Enums.GameStates.SecondHandNoWin || _currentGameState == Enums.GameStates.SecondHandWin)
                {
                    _isSpaceEnabled = false;
                    _delayedEnable = true;
                }
                else
                {
                    // Win-display, bonus, running-game and cashing states turn Space on at once,
                    // with no credit check.
                    _isSpaceEnabled = (_currentGameState == Enums.GameStates.ShowRegularWin ||
                                       _currentGameState == Enums.GameStates.ShowWinInBonus || _currentGameState == Enums.GameStates.BonusFinishedWithWin || _currentGameState == Enums.GameStates.ShowWinWithBonusInBonus || _currentGameState == Enums.GameStates.ShowBonusInBonus ||
                                       _currentGameState == Enums.GameStates.PlayingRegularGame ||
                                       _currentGameState == Enums.GameStates.BonusFinishedWithSpreadWin || _currentGameState == Enums.GameStates.ShowSpreadWin || _currentGameState == Enums.GameStates.Cashing);
                }
                
                
                _isLKeyEnabled = state.GameStateType == Enums.GameStates.CanPlay;
                // default(GameStates) is the enum's zero value; R and E accept it alongside NoPlay
                // and the playable states.
                _isRKeyEnabled = (state.GameStateType == default(Enums.GameStates) ||
                                  state.GameStateType == Enums.GameStates.NoPlay || state.GameStateType == Enums.GameStates.CanPlay || state.GameStateType == Enums.GameStates.FirstHandNoWin || state.GameStateType == Enums.GameStates.SecondHandNoWin);
                _isScrollEnabled = (state.GameStateType == Enums.GameStates.CanPlay ||
                                    state.GameStateType == Enums.GameStates.NoPlay ||
                                    state.GameStateType == Enums.GameStates.ShowRegularWin ||
                                    state.GameStateType == Enums.GameStates.ShowWinInBonus ||
                                    state.GameStateType == Enums.GameStates.FirstHandNoWin || state.GameStateType == Enums.GameStates.FirstHandAllWin ||
                                    state.GameStateType == Enums.GameStates.FirstHandWin || state.GameStateType == Enums.GameStates.SecondHandWin || state.GameStateType == Enums.GameStates.SecondHandNoWin);
                // A later TotalBetUpdatedSignal or EnableStartButton in the same state can
                // override these values.
                _isAKeyEnabled = (state.GameStateType == Enums.GameStates.CanPlay || state.GameStateType == Enums.GameStates.PlayingRegularGame || state.GameStateType == Enums.GameStates.FirstHandWin || state.GameStateType == Enums.GameStates.FirstHandNoWin || state.GameStateType == Enums.GameStates.FirstHandAllWin || state.GameStateType == Enums.GameStates.SecondHandWin || state.GameStateType == Enums.GameStates.SecondHandNoWin);
                _isBKeyEnabled = (state.GameStateType == Enums.GameStates.CanPlay || state.GameStateType == Enums.GameStates.ShowRegularWin ||
                                  state.GameStateType == Enums.GameStates.FirstHandNoWin || state.GameStateType == Enums.GameStates.SecondHandNoWin || state.GameStateType == Enums.GameStates.FirstHandWin || state.GameStateType == Enums.GameStates.FirstHandAllWin || state.GameStateType == Enums.GameStates.SecondHandWin);
                
                // E is refused in CanPlay during a free round, but stays allowed in NoPlay and the
                // no-win hand states whether or not a free round is running.
                _isEKeyEnabled = (state.GameStateType == Enums.GameStates.CanPlay && CreditAndWinModel.IsGratis == false) ||
                                 state.GameStateType == default(Enums.GameStates) ||
                                 state.GameStateType == Enums.GameStates.NoPlay ||
                                 state.GameStateType == Enums.GameStates.FirstHandNoWin || state.GameStateType == Enums.GameStates.SecondHandNoWin;
                _isMKeyEnabled = (state.GameStateType == Enums.GameStates.CanPlay ||
                                  state.GameStateType == Enums.GameStates.FirstHandNoWin || state.GameStateType == Enums.GameStates.SecondHandNoWin);
                
                // Replaced on every state change. If the state supplies none, Space does nothing
                // in that state beyond starting the cooldown.
                this._startBehavior = state.StartBehavior;
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
        
        /// <summary>
        /// Sets all eight key flags at once through one chained assignment; the double-up flag is
        /// left alone.
        /// </summary>
        private void OnButtonEnable(bool enable)
        {
            this._isScrollEnabled = _isAKeyEnabled = _isSpaceEnabled = _isBKeyEnabled = _isRKeyEnabled = _isLKeyEnabled = _isEKeyEnabled = _isMKeyEnabled = enable;
        }
        #endregion
        #region Update

        private void OnEnableDoubleUpButtons(bool enable)
        {
            this._isDoubleUpButtonEnabled = enable;
        }
        
        /// <summary>
        /// B follows the double-up button's visibility. Hiding the button also turns Space off;
        /// showing it leaves Space unchanged.
        /// </summary>
        private void OnShowDoubleUpButton(bool show)
        {
            this._isBKeyEnabled = show;
            if (show == false)
            {
                this._isSpaceEnabled = false;
            }
        }

        /// <summary>
        /// Space is blocked once a bonus transition starts and comes back only through a later
        /// state change or enable signal.
        /// </summary>
        private void OnStartBonusTransition()
        {
            this._isSpaceEnabled = false;
        }
        /// <summary>
        /// Checks Space and A against the new total bet. Example: credit 40, bet 50, no bonus and
        /// no free round turns both off.
        /// </summary>
        private void OnTotalBetChanged(int bet)
        {
            try
            {
                if (this.CreditAndWinModel.CurrentCredit >= bet || this.CreditAndWinModel.IsBonus || this.CreditAndWinModel.IsGratis)
                {
                    // While a regular win is on display, a bet change turns Space and A off even
                    // when credit would cover the bet.
                    if (this.GameModel.CurrentGameState != Enums.GameStates.ShowRegularWin)
                    {
                        // Games other than Poker turn Space and A on directly. In Poker they are
                        // turned on only if some entry in CardsToHold equals 255; if none does,
                        // both flags keep their current values.
                        if (GameModel.GameId != GameIds.Poker)
                        {
                            this._isSpaceEnabled = _isAKeyEnabled = true;
                        }
                        else if (PokerModel.CardsToHold.Exists(item => item == 255))
                        {
                            this._isSpaceEnabled = _isAKeyEnabled = true;
                        }
                        

                    }
                    else
                    {
                        this._isSpaceEnabled = _isAKeyEnabled = false;
                    }
                }
                else
                {
                    this._isSpaceEnabled = _isAKeyEnabled = false;
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
            
        }

        #endregion
        #region Input

        /// <summary>
        /// Routes each input event to its signal, checking every gate at the moment of the press.
        /// An exception anywhere is logged and the press is dropped.
        /// </summary>
        private void OnInput(InputEvents inputEvent)
        {
            try
            {
                switch (inputEvent)
                {
                    case InputEvents.WheelUp:
                        if (this._isScrollEnabled && !GameModel.IsQuitting && !GameModel.IsInError)
                        {
                        }

                        break;

                    case InputEvents.WheelDown:
                        if (this._isScrollEnabled && !GameModel.IsQuitting && !GameModel.IsInError)
                        {
                        }

                        break;

                    // Space has two paths. Outside auto play it starts the next action; during
                    // auto play it first toggles auto play off.
                    case InputEvents.SpaceDown:
                        if (this.GameModel.IsInAutoPlay == false)
                        {
                            // This path needs all of the following: not in double up, not
                            // quitting, no error, Space enabled, and the cooldown at or below
                            // zero.
                            if (this.GameModel.IsInDoubleUp == false && !GameModel.IsQuitting && !GameModel.IsInError &&
                                this._isSpaceEnabled == true && _spaceDelay <= 0.0f)
                            {
                                // Pressing Space while reels are running marks a forced stop
                                // before the start behaviour is dispatched.
                                if (GameModel.CurrentGameState == Enums.GameStates.PlayingRegularGame) 
                                {
                                    GameModel.IsForcedStop = true;
                                }
                                
                                // The cooldown starts even when there is no start behaviour, so in
                                // Poker a second press within 2.5 seconds is refused either way.
                                _spaceDelay = 2.5f;
                                //Only fires if user is not in auto play and game is not quitting or in double up 
                                if (this._startBehavior != null)
                                {
                                    // Dispatched first so that OnStartButtonClicked turns B off
                                    // before the action begins.
                                    StartButtonClickedSignal.Dispatch();
                                    // Space is cleared before the start behaviour runs, so a
                                    // handler that turns it back on during that dispatch keeps its
                                    // value.
                                    this._isSpaceEnabled = false;
                                    this._startBehavior.Dispatch();
                                    
                                }
                            }
                        }
                        else
                        {
                            //Disable Auto Play
                            this.ToggleAutoPlaySignal.Dispatch();
                            // The toggle is sent whatever the flags say. The same press can then
                            // also start the next action if Space is enabled and the cooldown has
                            // elapsed. StartButtonClickedSignal is not sent on this path, so B
                            // stays as it was.
                            if (this._isSpaceEnabled == true && _spaceDelay <= 0.0f)
                            {
                                _spaceDelay = 2.5f;
                                if (this._startBehavior != null)
                                {
                                    this._isSpaceEnabled = false;
                                    this._startBehavior.Dispatch();
                                }
                            }
                        }

                        break;

                    case InputEvents.AKeyDown:
                        // A toggles auto play both on and off, gated by its flag and by the
                        // quitting and error states.
                        if (this._isAKeyEnabled == true && !GameModel.IsQuitting && !GameModel.IsInError)
                        {
                            this.ToggleAutoPlaySignal.Dispatch();
                        }

                        break;

                    case InputEvents.IKeyDown:
                        if (this._isScrollEnabled && !GameModel.IsQuitting && !GameModel.IsInError)
                        {
                            this.MoveCameraSignal.Dispatch(true);
                        }

                        break;

                    case InputEvents.BKeyDown:
                        //Only if double up button is visible and auto play or bonus is not active
                        if (this._isBKeyEnabled == true && GameModel.IsInAutoPlay == false &&
                            GameModel.IsInBonus == false && GameModel.IsInDoubleUp == false)
                        {
                            // In a win state B starts double up. Setting IsInDoubleUp afterwards
                            // blocks Space and further B presses until something else clears it.
                            if (this.GameModel.CurrentGameState == GameStates.ShowRegularWin || 
                                this.GameModel.CurrentGameState == Enums.GameStates.BonusFinished ||
                                this.GameModel.CurrentGameState == Enums.GameStates.BonusFinishedWithWin ||
                                this.GameModel.CurrentGameState == Enums.GameStates.FirstHandAllWin ||
                                this.GameModel.CurrentGameState == Enums.GameStates.FirstHandWin ||
                                this.GameModel.CurrentGameState == Enums.GameStates.SecondHandWin)
                            {
                                // Poker hand wins go through the propose-result signal; other wins
                                // start red-black directly, passing true.
                                if (GameModel.CurrentGameState == Enums.GameStates.FirstHandWin || GameModel.CurrentGameState == Enums.GameStates.SecondHandWin)
                                {
                                    this.ProposeResultAndStartRedBlackSignal.Dispatch();
                                }
                                else
                                {
                                    this.RedBlackStartSignal.Dispatch(true); 
                                }
                                this.GameModel.IsInDoubleUp = true;
                            }
                            else if (this.GameModel.CurrentGameState == Enums.GameStates.CanPlay ||
                                     this.GameModel.CurrentGameState == Enums.GameStates.FirstHandNoWin || this.GameModel.CurrentGameState == Enums.GameStates.SecondHandNoWin)
                            {
                                // In playable and no-win states B changes the bet instead.
                                this.ChangeBetSignal.Dispatch();
                            }
                        }

                        break;

                    // S and X are not gated by any flag or model state.
                    case InputEvents.SKeyDown:
                        this.MuteSignal.Dispatch();
                        break;

                    case InputEvents.XKeyDown:
                        this.DismissAndReturnSignal.Dispatch();
                        break;

                    case InputEvents.RKeyDown:
                        // R is refused during bonus and free rounds even when its flag is set.
                        if (this._isRKeyEnabled == true && this.CreditAndWinModel.IsBonus == false && this.CreditAndWinModel.IsGratis == false)
                        {
                            this.GetGameMetricsSignal.Dispatch();
                        }

                        break;

                    // G, Y, U, O, P, K, J and F each send one fixed test combination, with no
                    // gating.
                    case InputEvents.GKeyDown:
                        this.TestMessageSignal.Dispatch(TestCombinations.BonusOnly);
                        break;

                    case InputEvents.YKeyDown:
                        this.TestMessageSignal.Dispatch(TestCombinations.BonusWin);
                        break;

                    case InputEvents.UKeyDown:
                        this.TestMessageSignal.Dispatch(TestCombinations.BonusAndNoWIn);
                        break;

                    case InputEvents.OKeyDown:
                        this.TestMessageSignal.Dispatch(TestCombinations.ScatterOnly);
                        break;

                    case InputEvents.PKeyDown:
                        this.TestMessageSignal.Dispatch(TestCombinations.ScatterandBonus);
                        break;
                    
                    case InputEvents.KKeyDown:
                        this.TestMessageSignal.Dispatch(TestCombinations.ScatterAndWin);
                        break;
                    
                    case InputEvents.JKeyDown:
                        this.TestMessageSignal.Dispatch(TestCombinations.NoWin);
                        break;

                    case InputEvents.LKeyDown:
                        // L needs its flag, no auto play, no bonus, not quitting, no error, and
                        // lines not already at maximum.
                        if (this._isLKeyEnabled == true && this.GameModel.IsInAutoPlay == false && this.GameModel.IsInBonus == false && !GameModel.IsQuitting && !GameModel.IsInError
                            && !GameModel.MaxLines)
                        {
                            //Changes lines
                            this.ChangeLineSignal.Dispatch();
                        }

                        break;

                    case InputEvents.EKeyDown:
                        // E exits only when its flag allows it.
                        if (this._isEKeyEnabled == true)
                        {
                            Exit();

                        }
                        break;

                    case InputEvents.FKeyDown:
                        this.TestMessageSignal.Dispatch(TestCombinations.RoyalFlush);
                        break;
                    // H exits without checking any flag.
                    case InputEvents.HKeyDown:
                        this.Exit();
                        break;
                    case InputEvents.MKeyDown:
                        // Max lines is dispatched before max bet.
                        if (this.GameModel.IsInAutoPlay == false && this.GameModel.IsInBonus == false && this.CreditAndWinModel.IsBonus == false && this._isMKeyEnabled)
                        {
                            this.SetMaxLinesSignal.Dispatch();
                            this.SetMaxBetSignal.Dispatch();
                        }
                        break;
                    // C, Q, N, V and D use the same gate as L and each changes one specific line,
                    // passing 0, 1, 2, 3 and 4 in that order.
                    case InputEvents.CKeyDown:
                        if (this._isLKeyEnabled == true && this.GameModel.IsInAutoPlay == false && this.GameModel.IsInBonus == false && !GameModel.IsQuitting && !GameModel.IsInError
                            && !GameModel.MaxLines)
                        {
                            //Changes specific line 
                            this.ChangeSpecificLineSignal.Dispatch(0);
                        }
                        break;
                    case InputEvents.QKeyDown:
                        if (this._isLKeyEnabled == true && this.GameModel.IsInAutoPlay == false && this.GameModel.IsInBonus == false && !GameModel.IsQuitting && !GameModel.IsInError
                            && !GameModel.MaxLines)
                        {
                            //Changes specific line 
                            this.ChangeSpecificLineSignal.Dispatch(1);
                        }
                        break;
                    case InputEvents.NKeyDown:
                        if (this._isLKeyEnabled == true && this.GameModel.IsInAutoPlay == false && this.GameModel.IsInBonus == false && !GameModel.IsQuitting && !GameModel.IsInError
                            && !GameModel.MaxLines)
                        {
                            //Changes specific line 
                            this.ChangeSpecificLineSignal.Dispatch(2);
                        }
                        break;
                    case InputEvents.VKeyDown:
                        if (this._isLKeyEnabled == true && this.GameModel.IsInAutoPlay == false && this.GameModel.IsInBonus == false && !GameModel.IsQuitting && !GameModel.IsInError
                            && !GameModel.MaxLines)
                        {
                            //Changes specific line 
                            this.ChangeSpecificLineSignal.Dispatch(3);
                        }
                        break;
                    case InputEvents.DKeyDown:
                        if (this._isLKeyEnabled == true && this.GameModel.IsInAutoPlay == false && this.GameModel.IsInBonus == false && !GameModel.IsQuitting && !GameModel.IsInError
                            && !GameModel.MaxLines)
                        {
                            //Changes specific line 
                            this.ChangeSpecificLineSignal.Dispatch(4);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
            
        }

        /// <summary>
        /// Marks the game as quitting first, so every key gated on IsQuitting is refused from then
        /// on. It then asks the GameCoreUIMediator on the object named _GameCore to return to the
        /// first scene.
        /// </summary>
        private void Exit()
        {
            GameModel.IsQuitting = true;
            if (GameObject.Find("_GameCore").GetComponent<GameCoreUIMediator>() != null)
            {
                GameObject.Find("_GameCore").GetComponent<GameCoreUIMediator>().ForceFirstScene();
            }

            
        }
        #endregion
    }
}
