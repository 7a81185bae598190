/*
 * Drives the lines view. It shows a number of bet lines on request and highlights one winning line
 * at a time. It resets line positions on pull and on bonus exit, and on cleanup and Wild West
 * preparation only in certain game states. The view is initialized with GameModel.NumberOfLines on
 * the first game state change, and again on any change while GameModel is not initialized. The
 * winning line list comes from GameModel on approval and is swapped for the special lines on
 * demand.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class LinesUIMediator : Mediator
    {
        private LinesUI _view;
        /// <summary>
        /// Set on the first game state change so that later changes skip initialization once
        /// GameModel is also initialized.
        /// </summary>
        private bool _initialized;

        [Inject]
        public ShowLinesSignal ShowLinesSignal { get; set; }

        [Inject]
        public ShowWinningInfoSignal ShowWinningInfoSignal { get; set; }

        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        [Inject]
        public ApprovedSignal ApprovedSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public SwitchSpecialLinesSignal SwitchSpecialLinesSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public PrepareWildWestSignal PrepareWildWestSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public PullSignal PullSignal { get; set; }

        [Inject]
        public ExitBonusTransitionSignal ExitBonusTransitionSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set;}

        [Inject]
        public LinesUI View
        {
            set { _view = value; }
        }

        /// <summary>
        /// An exception while attaching is logged, and listeners attached before the failing call
        /// stay attached.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                ShowLinesSignal.AddListener(OnShowLines);
                ShowWinningInfoSignal.AddListener(OnShowWinningInfo);
                ApprovedSignal.AddListener(OnApproved);
                CleanupSignal.AddListener(OnCleanup);
                PrepareWildWestSignal.AddListener(OnPrepareWildWest);
                SwitchSpecialLinesSignal.AddListener(OnSwitchSpecialLines);
                PullSignal.AddListener(OnPullSignal);
                ExitBonusTransitionSignal.AddListener(OnExitBonusTransition);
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
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                ShowLinesSignal.RemoveListener(OnShowLines);
                ShowWinningInfoSignal.RemoveListener(OnShowWinningInfo);
                ApprovedSignal.RemoveListener(OnApproved);
                CleanupSignal.RemoveListener(OnCleanup);
                PrepareWildWestSignal.RemoveListener(OnPrepareWildWest);
                SwitchSpecialLinesSignal.RemoveListener(OnSwitchSpecialLines);
                PullSignal.RemoveListener(OnPullSignal);
                ExitBonusTransitionSignal.RemoveListener(OnExitBonusTransition);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }
        
        /// <summary>
        /// The end of a bonus transition resets the lines without any state check.
        /// </summary>
        private void OnExitBonusTransition()
        {
            try
            {
                _view.ResetPositions();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnGameStateChanged(IState state)
        {
            try
            {
                // Runs while either flag is false. While GameModel.IsInitialized stays false, this
                // reinitializes on every state change; after that, it runs at most once for this
                // mediator. The state argument is not read.
                if (!GameModel.IsInitialized || !_initialized)
                {
                    _initialized = true;
                    _view.Initialize(GameModel.NumberOfLines);
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnShowLines(int numberOfLines)
        {
            try
            {
                // The bet sound is dispatched before the view changes how many lines are drawn.
                PlaySoundSignal.Dispatch(new SoundDto {SoundType = SoundTypes.Bet});
                _view.ShowLines(numberOfLines);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnShowWinningInfo(int winningIndex)
        {
            try
            {
                // All lines are reset so that only winningIndex stays shown.
                _view.ResetPositions();
                _view.ShowLine(winningIndex);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// forceStop is ignored; the regular list from GameModel replaces any special list set
        /// earlier.
        /// </summary>
        private void OnApproved(bool forceStop)
        {
            _view.WinningLines = GameModel.WinningLines;
        }

        private void OnCleanup()
        {
            try
            {
                // Resets only after initialization, in one of seven cases: not gratis in CanPlay;
                // gratis in ShowSpreadWin, ShowSpreadWinWithBonus or ShowWinWithBonusInBonus; next
                // state Cashing; current state ShowWinWithBonus; or ShowRegularWin entered from
                // BonusFinishedWithWin. Because && binds tighter than ||, the last three cases
                // apply whether gratis or not. Example: gratis in CanPlay, with no Cashing next,
                // leaves the lines as they are.
                if (GameModel.IsInitialized)
                {
                    if (!CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.CanPlay ||
                        (CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.ShowSpreadWin ||
                         (CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.ShowSpreadWinWithBonus 
                          || CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.ShowWinWithBonusInBonus
                          || GameModel.NextGameState == GameStates.Cashing)
                         || GameModel.CurrentGameState == GameStates.ShowWinWithBonus 
                         || (GameModel.PreviousGameState == GameStates.BonusFinishedWithWin 
                        && GameModel.CurrentGameState == GameStates.ShowRegularWin)))
                    {
                        _view.ResetPositions();
                    }
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// A pull resets the lines without the state checks that cleanup uses.
        /// </summary>
        private void OnPullSignal()
        {
            try
            {
                _view.ResetPositions();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Replaces the regular winning lines until the next approval.
        /// </summary>
        private void OnSwitchSpecialLines()
        {
            _view.WinningLines = GameModel.WinningSpecialLines;
        }

        /// <summary>
        /// Uses only the first four cases of OnCleanup: not gratis in CanPlay, or gratis in
        /// ShowSpreadWin, ShowSpreadWinWithBonus or ShowWinWithBonusInBonus. Next state Cashing,
        /// ShowWinWithBonus and the after-bonus case do not reset here.
        /// </summary>
        private void OnPrepareWildWest()
        {
            try
            {
                if (GameModel.IsInitialized)
                {
                    if (!CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.CanPlay ||
                        (CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.ShowSpreadWin ||
                         (CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.ShowSpreadWinWithBonus 
                         || CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.ShowWinWithBonusInBonus)))
                    {
                        _view.ResetPositions();
                    }
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }
    }
}
