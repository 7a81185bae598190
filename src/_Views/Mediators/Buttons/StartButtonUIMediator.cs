/*
 * Drives the start button through its StartActive, StartInactive, CollectActive and
 * CollectInactive view states from game state changes, bet changes, enable requests and double-up
 * visibility, and turns a click into the start behavior of the current game state.
 * OnGameStateChanged records the state type and that state's StartBehavior, which the click
 * handler later dispatches. For play-ready states it sets a flag that Update counts down for 0.3
 * seconds before activating the button. Clicks are refused while that countdown runs, and in
 * CanPlay with too little credit outside bonus and gratis play a click opens the pre-shop instead
 * of starting.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using UnityEngine;

// ReSharper disable RedundantUsingDirective
using System;
using Object = System.Object;

namespace Assets.Scripts._Views.Mediators.Buttons
{
    public class StartButtonUIMediator : ButtonUIMediator
    {
        /// <summary>
        /// Seconds; also the value _enableStartDelay is reset to after each countdown.
        /// </summary>
        private const float EnableStartDelay = 0.3f; // seconds
        private float _enableStartDelay = EnableStartDelay;
        /// <summary>
        /// Behavior of the latest game state; null until the first state change, and a click does
        /// nothing while it is null.
        /// </summary>
        private strange.extensions.signal.impl.Signal _startBehavior;
        /// <summary>
        /// Set by OnGameStateChanged for play-ready states and cleared by Update when the countdown
        /// ends; clicks are ignored while it is set.
        /// </summary>
        private bool _delayedEnable;
        /// <summary>
        /// Last state type seen, used by the click handler to decide whether low credit opens the
        /// pre-shop.
        /// </summary>
        private Enums.GameStates _currentGameState;

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public EnableStartButton EnableStartButton { get; set; }

        [Inject]
        public StartButtonClickedSignal StartButtonClickedSignal { get; set; }

        [Inject]
        public ShowDoubleUpButtonSignal ShowDoubleUpButtonSignal { get; set; }

        [Inject]
        public PokerModel PokerModel { get; set; }
        [Inject]
        public ShowShopSignal ShowShopSignal { get; set; }
        [Inject]
        public ShowPreShopSignal ShowPreShopSignal { get; set; }
        [Inject]
        public StartButtonUI View
        {
            set { buttonView = value; }
        }

        public override void OnRegister()
        {
            try
            {
                // Initialize runs before listeners attach; if any step throws, the remaining
                // listeners are skipped and the error is only logged. OnRemove must detach the
                // same six handlers.
                buttonView.Initialize();
                buttonView.ButtonClickedSignal.AddListener(OnMenuButtonClickedSignal);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                StartBonusTransitionSignal.AddListener(OnStartBonusTransition);
                TotalBetUpdatedSignal.AddListener(OnTotalBetChanged);
                EnableStartButton.AddListener(OnEnableStart);
                ShowDoubleUpButtonSignal.AddListener(OnShowDoubleUpButton);
                base.OnRegister();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                buttonView.ButtonClickedSignal.RemoveListener(OnMenuButtonClickedSignal);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                StartBonusTransitionSignal.RemoveListener(OnStartBonusTransition);
                TotalBetUpdatedSignal.RemoveListener(OnTotalBetChanged);
                EnableStartButton.RemoveListener(OnEnableStart);
                ShowDoubleUpButtonSignal.RemoveListener(OnShowDoubleUpButton);
                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void Update()
        {
            if (_delayedEnable)
            {
                // Counts down real frame time; at 60 frames per second each frame subtracts about
                // 0.0167, so 0.3 drops below zero on roughly the 19th frame.
                _enableStartDelay -= UnityEngine.Time.deltaTime;
                if (_enableStartDelay < 0)
                    try
                    {
                        // Resetting before the credit checks lets the next delayed enable wait the
                        // full 0.3 seconds again, even if a check throws.
                        _enableStartDelay = EnableStartDelay;
                        _delayedEnable = false;
                        if (CreditAndWinModel.CurrentCredit >= CreditAndWinModel.TotalBet
                            || (CreditAndWinModel.IsBonus || CreditAndWinModel.IsGratis))
                        {
                            ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.StartActive);
                            ((StartButtonUI) buttonView).ActivateAnim(true);
                        }

                        if (CreditAndWinModel.CurrentCredit < CreditAndWinModel.TotalBet 
                            && !CreditAndWinModel.IsBonus && !CreditAndWinModel.IsGratis)
                        {
                            ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.StartActive);
                            ((StartButtonUI)buttonView).ActivateAnim(true);
                        }
                       

                    }
                    catch (Exception ex)
                    {
                        UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
                    }
            }
        }

        private void OnShowDoubleUpButton(bool show)
        {
            // Only a hide request is acted on; showing the double-up button leaves the start
            // button unchanged.
            if (!show)
            {
                Debug.Log("Start button : On Show Double Up Button");
                ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.CollectInactive);
            }
        }

        private void OnGameStateChanged(IState state)
        {
            try
            {
                _currentGameState = state.GameStateType;
                // The animation is switched off for every state but CanPlay; for CanPlay, Update
                // turns it on after the delayed enable.
                if (_currentGameState != Enums.GameStates.CanPlay)
                {
                    Debug.Log("Start button : OnGameStateChanged : _currentGameState != Enums.GameStates.CanPlay");
                    ((StartButtonUI)buttonView).ActivateAnim(false);
                }
                // These play-ready states do not change the button at once; Update activates it
                // once the delay has passed.
                if (_currentGameState == Enums.GameStates.CanPlay
                    || _currentGameState == Enums.GameStates.FirstHandNoWin
                    || _currentGameState == Enums.GameStates.FirstHandWin
                    || _currentGameState == Enums.GameStates.SecondHandNoWin
                    || _currentGameState == Enums.GameStates.SecondHandWin)
                {
                    _delayedEnable = true;
                }
                else if (_currentGameState == Enums.GameStates.ShowRegularWin)
                {
                    Debug.Log("Start button : OnGameStateChanged : _currentGameState == Enums.GameStates.ShowRegularWin");
                    ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.CollectActive);
                }

                else if (_currentGameState == Enums.GameStates.Cashing)
                {
                    Debug.Log("Start button : OnGameStateChanged : _currentGameState == Enums.GameStates.Cashing");
                    ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.CollectInactive);
                }
                else if (_currentGameState == Enums.GameStates.PlayingRegularGame
                    || _currentGameState == Enums.GameStates.BonusFinishedWithWin
                    || _currentGameState == Enums.GameStates.BonusFinishedWithSpreadWin
                    || _currentGameState == Enums.GameStates.ShowWinInBonus
                        || _currentGameState == Enums.GameStates.ShowSpreadWin)
                {
                    Debug.Log("Start button : OnGameStateChanged : _currentGameState == " + _currentGameState);
                    ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.StartActive);
                }

                

                else
                {
                    Debug.Log("Start button : OnGameStateChanged : else");
                    ((StartButtonUI) buttonView).SetEnable(StartButtonUI.StartButtonState.StartInactive);
                }
                // Stored after the view update, so if SetEnable throws the previous behavior stays
                // in place.
                _startBehavior = state.StartBehavior;
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnMenuButtonClickedSignal()
        {
            try
            {
                // Autoplay stops on any press, even when the rest of the click is refused.
                if (GameModel.IsInAutoPlay)
                {
                    StopAutoPlaySignal.Dispatch();
                }

                if (GameModel.CurrentGameState == Enums.GameStates.PlayingRegularGame)
                {
                    GameModel.IsForcedStop = true;
                }


                // No behavior means no state has arrived yet, so the click does nothing further.
                if (_startBehavior != null)
                {
                    // Example: credit 5 with a total bet of 10, no bonus or gratis, in CanPlay,
                    // opens the pre-shop and returns without starting.
                    if (CreditAndWinModel.CurrentCredit < CreditAndWinModel.TotalBet
                        && !CreditAndWinModel.IsBonus && !CreditAndWinModel.IsGratis
                        && _currentGameState == Enums.GameStates.CanPlay)
                    {
                        ShowPreShopSignal.Dispatch();

                        return;
                    }



                    // Clicks during double-up, quitting, an error or the enable countdown do
                    // nothing beyond the autoplay and forced stop steps above.
                    if (!GameModel.IsInDoubleUp && !GameModel.IsQuitting && !GameModel.IsInError && !_delayedEnable)
                    {
                        // The view state is read here and at the next check before SetEnable
                        // changes it, so both checks see the state at click time.
                        if (((StartButtonUI)buttonView)._state == StartButtonUI.StartButtonState.CollectActive)
                        {
                            Communication.kom.ReklameCollect();
                        }
                       
                        // ToCreditButtonUIMediator listens to this signal and disables its own
                        // button.
                        StartButtonClickedSignal.Dispatch();
                        // A collect press leaves the button in CollectInactive, any other press in
                        // StartInactive, before the state's behavior runs.
                        if (((StartButtonUI)buttonView)._state == StartButtonUI.StartButtonState.CollectActive || ((StartButtonUI)buttonView)._state == StartButtonUI.StartButtonState.CollectInactive)
                        {
                            Debug.Log("Start button : OnMenuButtonClickedSignal : _view as StartButtonUI)._state == StartButtonUI.StartButtonState.CollectActive ...");
                            ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.CollectInactive);
                        }
                        else
                        {
                            Debug.Log("Start button : OnMenuButtonClickedSignal : else ...");

                            ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.StartInactive);
                        }

                        _startBehavior.Dispatch();
                    }
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnStartBonusTransition()
        {
            try
            {
                Debug.Log("Start button : OnStartBonusTransition : ");
                ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.StartInactive);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnTotalBetChanged(int bet)
        {
            try
            {
                // The button goes inactive when credit cannot cover the new bet outside bonus and
                // gratis play, or when the game is in ShowRegularWin; e.g. credit 20 with a bet of
                // 25 and no bonus gives StartInactive.
                if ((CreditAndWinModel.CurrentCredit >= bet
                    || (CreditAndWinModel.IsBonus || CreditAndWinModel.IsGratis))
                    && GameModel.CurrentGameState != Enums.GameStates.ShowRegularWin)
                {
                    if (GameModel.GameId != GameIds.Poker)
                    {
                        ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.StartActive);
                    }
                    else
                    {
                        // In Poker the button is activated only if some CardsToHold entry equals
                        // 255; otherwise it is left as it was.
                        if (PokerModel.CardsToHold.Exists(item => item == 255))
                        {
                            ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.StartActive);
                        }
                    }
                }
                else
                {
                    Debug.Log("Start button : OnTotalBetChanged : else");
                    ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.StartInactive);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnEnableStart(bool enable)
        {
            try
            {
                // Bonus and gratis play are not considered here: enabling needs credit of at least
                // the total bet as well as a true argument.
                if (CreditAndWinModel.CurrentCredit >= CreditAndWinModel.TotalBet
                    && enable)
                {
                    Debug.Log("Start button : OnEnableStart : CreditAndWinModel.CurrentCredit >= CreditAndWinModel.TotalBet && enable");
                    ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.StartActive);
                }
                else
                {
                    Debug.Log("Start button : OnEnableStart : else");

                    ((StartButtonUI)buttonView).SetEnable(StartButtonUI.StartButtonState.StartInactive);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
