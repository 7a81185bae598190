/*
 * Drives the visual side of entering, continuing and leaving the bonus round, built around the
 * Pegasus elements of the view. Starting or continuing a bonus dispatches cleanup and the bonus
 * sound, places Pegasus objects from the symbol data and arms a countdown. Update runs that
 * countdown, shows the congratulations once half of it remains, then switches the game to CanPlay.
 * Leaving the bonus clears the bonus flags and goes to the win display, or, with no free-game win,
 * back to CanPlay and game end. State changes hide the Pegasus during the four win-display states
 * and show it otherwise.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts.Utilities;
using Assets.Scripts._Views.UIs.Core;
using SmartLocalization;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class FruitsUIMediator : Mediator
    {
        /// <summary>
        /// Seconds from bonus start or continue to the CanPlay dispatch; congratulations appear
        /// once 1.5 s remain.
        /// </summary>
        private const float BonusStartDelay = 3.0F;
        private FruitsUI _view;
        /// <summary>
        /// Both the start and continue handlers set this, and Update clears it. Setting it again
        /// while a countdown runs does not reset the remaining time.
        /// </summary>
        private bool _delayedBonusStart;
        /// <summary>
        /// Counts down only while _delayedBonusStart is set, and is restored to BonusStartDelay
        /// when it expires.
        /// </summary>
        private float _bonusStartDelay = BonusStartDelay;

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }

        [Inject]
        public ExitBonusTransitionSignal ExitBonusTransitionSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public ShowInfoLineSignal ShowInfoLineSignal { get; set; }

        [Inject]
        public ShowDoubleUpInfoMessageSignal ShowDoubleUpInfoMessageSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        [Inject]
        public ShowInfoLineMessageSignal ShowInfoLineMessageSignal { get; set; }

        [Inject]
        public HidePegasusSignal HidePegasusSignal { get; set; }

        [Inject]
        public ChangeStateToShowWinSignal ChangeStateToShowWinSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        [Inject]
        public UpdateFixedMatrixSignal UpdateFixedMatrixSignal { get; set; }

        [Inject]
        public ContinueBonusSignal ContinueBonusSignal { get; set; }

        [Inject]
        public FruitsUI View
        {
            set
            {
                _view = value;
            }
        }

        /// <summary>
        /// If one AddListener throws, the error is logged and the listeners after it stay
        /// unregistered.
        /// </summary>
        public override void OnRegister()
        {
            try
            {

                StartBonusTransitionSignal.AddListener(OnStartBonusTransition);
                ContinueBonusSignal.AddListener(OnContinueBonus);
                ExitBonusTransitionSignal.AddListener(OnExitBonusTransition);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                ContinueBonusSignal.RemoveListener(OnContinueBonus);
                StartBonusTransitionSignal.RemoveListener(OnStartBonusTransition);
                ExitBonusTransitionSignal.RemoveListener(OnExitBonusTransition);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnGameStateChanged(IState state)
        {
            // Any state outside these four, bonus states included, makes the Pegasus visible
            // again.
            if (state.GameStateType == GameStates.ShowRegularWin || state.GameStateType == GameStates.ShowWinInBonus
                || state.GameStateType == GameStates.ShowWinWithBonusInBonus || state.GameStateType == GameStates.BonusFinishedWithWin)
                _view.HidePegasus();
            else
                _view.ShowPegasus();
        }

        private void OnStartBonusTransition()
        {
            try
            {
                Debug.Log("OnStartBonusTransition");

                CleanupSignal.Dispatch();
                // The flag is set before the scatter lookup below. If that lookup throws, the
                // countdown still runs and CanPlay is still dispatched.
                _delayedBonusStart = true;

                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.BonusWin });
                HidePegasusSignal.Dispatch();

                // Only the first scatter position is used. An empty ScatterPositions throws here,
                // and the exception is caught and logged.
                _view.CreatePegasus(GameModel.SymbolMatrix, CreditAndWinModel.ScatterPositions[0]);

                // Example: position 7 gives quotient 1 and remainder 2, so the three dispatches
                // are (1, 1, 0), (1, 2, 0) and (1, 3, 0).
                var column = CreditAndWinModel.ScatterPositions[0] / 5;
                var row = CreditAndWinModel.ScatterPositions[0] % 5;

                UpdateFixedMatrixSignal.Dispatch(column, row - 1, 0);
                UpdateFixedMatrixSignal.Dispatch(column, row, 0);
                UpdateFixedMatrixSignal.Dispatch(column, row + 1, 0);

                ShowInfoLineMessageSignal.Dispatch(LanguageManager.Instance.GetTextValue(Strings.PegasusInfo));
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnContinueBonus(GameStates gameStateType)
        {
            try
            {
                Debug.Log("OnContinueBonusPegaz");

                CleanupSignal.Dispatch();
                _delayedBonusStart = true;

                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.BonusWin });
                HidePegasusSignal.Dispatch();

                // Only j == 2 can match, so this checks SymbolIdsMatix[i, 2] for i from 0 to 2.
                // Each entry equal to 0 gets a Pegasus at (i, 2); for example, zeros at i = 0 and
                // i = 2 create two.
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        if (j == 2 && GameModel.SymbolIdsMatix[i, j] == 0)
                        {
                            _view.CreatePegasus(GameModel.SymbolMatrix, i, j);
                        }
                    }
                }

                ShowInfoLineMessageSignal.Dispatch(LanguageManager.Instance.GetTextValue(Strings.PegasusInfo));
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnExitBonusTransition()
        {
            try
            {
                HidePegasusSignal.Dispatch();
                // The bonus flags are cleared before either branch dispatches its state change, so
                // handlers of those signals see them already false.
                CreditAndWinModel.IsGratis = false;
                CreditAndWinModel.IsBonus = false;

                // Example: FreeGameWin 0 takes the else branch, which records BonusFinished,
                // switches to CanPlay and ends the game. Any positive win goes to the win display
                // instead.
                if (CreditAndWinModel.FreeGameWin > 0)
                {
                    Debug.Log("OnExitBonusTransition BonusFinishedWithWin");

                    GameModel.PreviousGameState = GameStates.BonusFinishedWithWin;

                    ChangeStateToShowWinSignal.Dispatch();
                }
                else
                {
                    Debug.Log("OnExitBonusTransition BonusFinished");
                    GameModel.PreviousGameState = GameStates.BonusFinished;
                    ChangeGameStateSignal.Dispatch(GameStates.CanPlay);

                    EndGameSignal.Dispatch();
                }

                // Cleanup and ClearPegasus run after either branch's dispatch.
                CleanupSignal.Dispatch();

                _view.ClearPegasus();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        void Update()
        {
            if (_delayedBonusStart)
            {
                // Time.deltaTime makes this frame-rate independent. At 60 fps each frame removes
                // about 0.0167 s, so the 3 s take about 180 frames.
                _bonusStartDelay -= Time.deltaTime;
                if (_bonusStartDelay < 0.0f)
                {
                    try
                    {
                        // The reset comes before the dispatch, so an exception in
                        // ChangeGameStateSignal still leaves the countdown disarmed.
                        _bonusStartDelay = BonusStartDelay;
                        _delayedBonusStart = false;
                        ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                    }
                    catch (Exception exception)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
                    }
                }

                // ShowCongrats is called every frame from 1.5 s remaining until expiry. On the
                // expiry frame the value was just reset to 3, so it is not called then.
                if (_bonusStartDelay < BonusStartDelay / 2.0F)
                    _view.ShowCongrats();
            }
        }
    }

}
