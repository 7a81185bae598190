/*
 * Keeps the line-number view in step with the win display: each winning-info signal clears the
 * view and highlights one line number. OnApproved loads the regular winning lines from GameModel,
 * and OnSwitchSpecialLines swaps in the special lines. The index passed to ShowLineNumber
 * therefore refers to whichever list was set last. Listeners are attached in OnRegister and
 * detached in OnRemove, and neither method calls its base method.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class LineNumbersUIMediator : Mediator
    {
        private LineNumbersUI _view;

        [Inject]
        public ShowWinningInfoSignal ShowWinningInfoSignal { get; set; }

        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        [Inject]
        public ApprovedSignal ApprovedSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public SwitchSpecialLinesSignal SwitchSpecialLinesSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public LineNumbersUI View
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
                ShowWinningInfoSignal.AddListener(OnShowWinningInfo);
                ApprovedSignal.AddListener(OnApproved);
                CleanupSignal.AddListener(OnCleanup);
                SwitchSpecialLinesSignal.AddListener(OnSwitchSpecialLines);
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
                ShowWinningInfoSignal.RemoveListener(OnShowWinningInfo);
                ApprovedSignal.RemoveListener(OnApproved);
                CleanupSignal.RemoveListener(OnCleanup);
                SwitchSpecialLinesSignal.RemoveListener(OnSwitchSpecialLines);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// The view is reset first, so only the number for winningIndex stays shown; the index goes
        /// to the view unchanged.
        /// </summary>
        private void OnShowWinningInfo(int winningIndex)
        {
            try
            {
                OnCleanup();
                _view.ShowLineNumber(winningIndex);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// forceStop is ignored. Each approval reloads the regular list from GameModel, replacing
        /// any special lines set earlier. There is no try/catch, so an exception from the view
        /// reaches the dispatcher.
        /// </summary>
        private void OnApproved(bool forceStop)
        {
            _view.WinningLines = GameModel.WinningLines;
        }

        /// <summary>
        /// Called both by the cleanup signal and directly by OnShowWinningInfo, and resets without
        /// any state check.
        /// </summary>
        private void OnCleanup()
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
    }
}
