/*
 * Mediates the to-credit button, which is enabled only in FirstHandAllWin, FirstHandWin and
 * SecondHandWin and on click runs the ToCreditBehavior of the latest game state. A click also
 * dispatches ShowDoubleUpButtonSignal with false, which the start button mediator handles by
 * switching to CollectInactive. Pressing start disables this button through
 * StartButtonClickedSignal until the next win state.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;

// ReSharper disable RedundantUsingDirective
using System;
using Assets.Scripts._Views.UIs;
using Assets.Scripts._Views.UIs.Core;
using UnityEngine;

// ReSharper restore RedundantUsingDirective

namespace Assets.Scripts._Views.Mediators.Buttons
{
    public class ToCreditButtonUIMediator : ButtonUIMediator
    {
        /// <summary>
        /// Taken from each new game state; null until the first state change, and clicks are
        /// ignored while it is null.
        /// </summary>
        private strange.extensions.signal.impl.Signal _toCreditBehavior;
        private Enums.GameStates _currentGameState;

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }


        [Inject]
        public ShowDoubleUpButtonSignal ShowDoubleUpButtonSignal { get; set; }

        [Inject]
        public StartButtonClickedSignal StartButtonClickedSignal { get; set; }



        [Inject]
        public ToCreditButtonUI View
        {
            set { buttonView = value; }
        }

        public override void OnRegister()
        {
            try
            {
                buttonView.Initialize();
                buttonView.ButtonClickedSignal.AddListener(OnMenuButtonClickedSignal);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                StartButtonClickedSignal.AddListener(OnStartButtonClicked);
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
                StartButtonClickedSignal.RemoveListener(OnStartButtonClicked);
                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnGameStateChanged(IState state)
        {
            try
            {
                _currentGameState = state.GameStateType;
                _toCreditBehavior = state.ToCreditBehavior;
                // Every state change decides enablement afresh, so the button is enabled again
                // whenever the game reaches one of these win states.
                buttonView.Enable((_currentGameState == Enums.GameStates.FirstHandAllWin)
                    || (_currentGameState == Enums.GameStates.FirstHandWin)
                    || (_currentGameState == Enums.GameStates.SecondHandWin));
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
                // Autoplay stops on any press, even if the press is then refused below.
                if (GameModel.IsInAutoPlay)
                {
                    StopAutoPlaySignal.Dispatch();
                }
                if (_toCreditBehavior != null && !GameModel.IsInDoubleUp && !GameModel.IsQuitting && !GameModel.IsInError)
                {
                   
                    // The double-up hide is dispatched before the behavior, and the button is
                    // disabled last; it stays disabled until a later win state enables it.
                    ShowDoubleUpButtonSignal.Dispatch(false);

                    _toCreditBehavior.Dispatch();
                    buttonView.Enable(false);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnStartButtonClicked()
        {
            try
            {
                // Pressing start disables this button whatever the current state; the next win
                // state enables it again.
                buttonView.Enable(false);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
