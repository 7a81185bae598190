/*
 * Keeps the auto-play toggle button in step with the game: it listens to the view's on and off
 * toggle signals and to eight injected game signals, and each handler decides whether the button
 * is enabled and whether auto-play is on. Switching on or off writes GameModel.IsInAutoPlay,
 * dispatches AutoPlaySignal with the new value and then updates the view. Most enable decisions
 * compare CreditAndWinModel.CurrentCredit with the bet, with free games (IsGratis) exempting all
 * but OnEnableStartButton. Most handlers catch and log every exception through UnityLogger at
 * Mediator level instead of letting it reach the dispatcher.
 */
namespace Assets.Scripts._Views.Mediators.Buttons
{
    using System;

    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts._Models;
    using Assets.Scripts._Views.UIs.Buttons;
    using Assets.Scripts.Enums;

    public class AutoButtonUIMediator : ButtonUIMediator
    {
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public AutoPlaySignal AutoPlaySignal { get; set; }

        [Inject]
        public ToggleAutoPlaySignal ToggleAutoPlaySignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public EnableStartButton EnableStartButton { get; set; }

        [Inject]
        public ProposeResultAndStartRedBlackSignal ProposeResultAndStartRedBlackSignal { get; set; }
        [Inject]
        public RedBlackStartSignal RedBlackStartSignal { get; set; }

        [Inject]
        public ShowDoubleUpButtonSignal ShowDoubleUpButtonSignal { get; set; }

        [Inject]
        public PokerModel PokerModel { get; set; }

        /// <summary>
        /// Setter-only injection point; it stores the AutoButtonUI in buttonView, which the
        /// handlers cast back to AutoButtonUI.
        /// </summary>
        [Inject]
        public AutoButtonUI View
        {
            set { buttonView = value; }
        }
        /// <summary>
        /// Initializes the view before attaching listeners and calls base.OnRegister last; an
        /// exception part way is logged, not rethrown, so listeners added before it stay attached
        /// and base.OnRegister is skipped.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                buttonView.Initialize();
                (buttonView as AutoButtonUI).ButtonToggleOnSignal.AddListener(OnButtonToggleOn);
                (buttonView as AutoButtonUI).ButtonToggleOffSignal.AddListener(OnButtonToggleOff);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                ToggleAutoPlaySignal.AddListener(OnToggleAutoPlay);
                StopAutoPlaySignal.AddListener(OnStopAutoPlay);
                TotalBetUpdatedSignal.AddListener(OnTotalBetUpdated);
                EnableStartButton.AddListener(OnEnableStartButton);
                ProposeResultAndStartRedBlackSignal.AddListener(OnPokerRedBlackStart);
                RedBlackStartSignal.AddListener(OnRegularRedBlackStart);
                ShowDoubleUpButtonSignal.AddListener(OnShowDoubleUpButton);
                base.OnRegister();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Removes the same ten listeners OnRegister adds, in the same order; an exception midway
        /// leaves the rest attached and skips base.OnRemove.
        /// </summary>
        public override void OnRemove()
        {
            try
            {
                (buttonView as AutoButtonUI).ButtonToggleOnSignal.RemoveListener(OnButtonToggleOn);
                (buttonView as AutoButtonUI).ButtonToggleOffSignal.RemoveListener(OnButtonToggleOff);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                ToggleAutoPlaySignal.RemoveListener(OnToggleAutoPlay);
                StopAutoPlaySignal.RemoveListener(OnStopAutoPlay);
                TotalBetUpdatedSignal.RemoveListener(OnTotalBetUpdated);
                EnableStartButton.RemoveListener(OnEnableStartButton);
                ProposeResultAndStartRedBlackSignal.RemoveListener(OnPokerRedBlackStart);
                RedBlackStartSignal.RemoveListener(OnRegularRedBlackStart);
                ShowDoubleUpButtonSignal.RemoveListener(OnShowDoubleUpButton);
                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Acts only when show is false, disabling the button; true changes nothing. This and the
        /// two red-black handlers below have no try/catch, so their exceptions reach the
        /// dispatcher.
        /// </summary>
        private void OnShowDoubleUpButton(bool show)
        {
            if (show == false)
            {
                (buttonView as AutoButtonUI).IsDelayFinished = true;
                buttonView.Enable(false);
            }
        }

        /// <summary>
        /// The bool argument is ignored; every dispatch disables the button, as
        /// OnPokerRedBlackStart does.
        /// </summary>
        private void OnRegularRedBlackStart(bool obj)
        {
            (buttonView as AutoButtonUI).IsDelayFinished = true;
            buttonView.Enable(false);
        }

        private void OnPokerRedBlackStart()
        {
            (buttonView as AutoButtonUI).IsDelayFinished = true;
            buttonView.Enable(false);
        }

        /// <summary>
        /// Changes nothing while quitting or in error. Otherwise the button is enabled only in
        /// CanPlay, PlayingRegularGame, FirstHandNoWin, SecondHandNoWin and ShowRegularWin, and the
        /// credit check after that can disable it again: with CurrentCredit 40, TotalBet 50 and
        /// IsGratis false, a CanPlay state first enables and then disables it.
        /// </summary>
        private void OnGameStateChanged(Scripts.GameStates.IState state)
        {
            try
            {
                if (GameModel.IsQuitting || GameModel.IsInError)
                {
                    return;
                }
                if (state.GameStateType == GameStates.CanPlay)
                {
                    (buttonView as AutoButtonUI).IsDelayFinished = true;
                }

                buttonView.Enable(state.GameStateType == GameStates.CanPlay ||
                    state.GameStateType == GameStates.PlayingRegularGame ||
                    state.GameStateType == GameStates.FirstHandNoWin ||
                    state.GameStateType == GameStates.SecondHandNoWin ||
                    state.GameStateType == GameStates.ShowRegularWin);

                if (CreditAndWinModel.CurrentCredit < CreditAndWinModel.TotalBet && CreditAndWinModel.IsGratis == false)
                {
                    (buttonView as AutoButtonUI).IsDelayFinished = true;
                    buttonView.Enable(false);
                };
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Flips the view's value through ChangeValue(); this handler itself neither writes
        /// GameModel nor dispatches AutoPlaySignal.
        /// </summary>
        private void OnToggleAutoPlay()
        {
            try
            {
                (buttonView as AutoButtonUI).ChangeValue();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Marks the delay finished when credit is 0 or a bonus, scatter win or BonusFinished state
        /// is present, then asks the view to switch off with ChangeValue(false); it does not itself
        /// write IsInAutoPlay or dispatch AutoPlaySignal.
        /// </summary>
        private void OnStopAutoPlay()
        {
            try
            {
                if (CreditAndWinModel.CurrentCredit == 0)
                {
                    (buttonView as AutoButtonUI).IsDelayFinished = true;
                }
                if (CreditAndWinModel.IsBonus || CreditAndWinModel.ScatterWin > 0 || GameModel.CurrentGameState == GameStates.BonusFinished)
                {
                    (buttonView as AutoButtonUI).IsDelayFinished = true;
                }
                (buttonView as AutoButtonUI).ChangeValue(false);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Order is model flag, then AutoPlaySignal(false), then the view, so listeners already see
        /// IsInAutoPlay false when the signal arrives.
        /// </summary>
        private void OnButtonToggleOff()
        {
            try
            {
                GameModel.IsInAutoPlay = false;
                AutoPlaySignal.Dispatch(false);
                (buttonView as AutoButtonUI).SetButtonValue(false);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Refuses to start auto-play when credit is below TotalBet outside free games: credit 20
        /// with TotalBet 25 disables the button and returns, leaving IsInAutoPlay and the view
        /// value unchanged. Otherwise it mirrors OnButtonToggleOff with true.
        /// </summary>
        private void OnButtonToggleOn()
        {
            try
            {
                if (CreditAndWinModel.CurrentCredit < CreditAndWinModel.TotalBet && CreditAndWinModel.IsGratis == false)
                {
                    buttonView.Enable(false);
                    return;
                }
                GameModel.IsInAutoPlay = true;
                AutoPlaySignal.Dispatch(true);
                (buttonView as AutoButtonUI).SetButtonValue(true);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Uses the bet argument, not CreditAndWinModel.TotalBet; credit equal to bet counts as
        /// enough. Credit 100 with bet 150 and IsGratis false switches auto-play off and disables
        /// the button; credit 100 with bet 50 enables it outside poker. In poker it is enabled only
        /// if some CardsToHold slot is still 255; with no 255 slot no Enable call is made and the
        /// button keeps its state.
        /// </summary>
        private void OnTotalBetUpdated(int bet)
        {
            try
            {
                if (CreditAndWinModel.CurrentCredit < bet && CreditAndWinModel.IsGratis == false)
                {
                    GameModel.IsInAutoPlay = false;
                    AutoPlaySignal.Dispatch(false);
                    (buttonView as AutoButtonUI).SetButtonValue(false);
                }
                (buttonView as AutoButtonUI).IsDelayFinished = true;

                if (CreditAndWinModel.CurrentCredit >= bet || CreditAndWinModel.IsGratis == true)
                {
                    if (GameModel.GameId != GameIds.Poker)
                    {
                        buttonView.Enable(true);
                    }
                    else
                    {
                        if (PokerModel.CardsToHold.Exists(item => item == 255))
                        {
                            buttonView.Enable(true);
                        }
                    }

                }
                else
                {
                    buttonView.Enable(false);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Overrides the base handler to pass the flag straight to the view, with no credit or
        /// state checks.
        /// </summary>
        public override void OnButtonEnableSignal(bool isEnabled)
        {
            try
            {
                buttonView.Enable(isEnabled);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// Enables only when enable is true and CurrentCredit &gt;= TotalBet; IsGratis is not
        /// consulted here, so with credit below TotalBet the button is disabled even in free games.
        /// </summary>
        private void OnEnableStartButton(bool enable)
        {
            try
            {
                (buttonView as AutoButtonUI).IsDelayFinished = true;
                if (CreditAndWinModel.CurrentCredit >= CreditAndWinModel.TotalBet && enable)
                {
                    buttonView.Enable(true);
                }
                else
                {
                    buttonView.Enable(false);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
