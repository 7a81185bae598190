/*
 * Connects the BernardUI view to the game's signals and models for a picking round. On application
 * start it initializes the view and begins listening for a scatter pick. When
 * PrepareWildWestSignal fires, it waits 4.5 seconds, stops auto play, cleans up, fills the view
 * from the symbol matrix and BernardWinnings, and starts picking. A pick reports the summed win,
 * switches to the show-win state and records BonusFinishedWithWin as the previous state.
 */
using System;
using System.Collections;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class BernardUIMediator : Mediator
    {
        /// <summary>
        /// Set only through the write-only injected View setter. OnRegister already reads it, so a
        /// null here would be caught and logged there rather than thrown.
        /// </summary>
        private BernardUI _view;

        [Inject]
        public BernardUI View
        {
            set
            {
                _view = value;
            }
        }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public PrepareWildWestSignal PrepareWildWestSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public AlpinistModel AlpinistModel { get; set; }

        [Inject]
        public StartApplicationSignal StartApplicationSignal { get; set; }

        [Inject]
        public ChangeStateToShowWinSignal ChangeStateToShowWinSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public HideLineSignal HideLineSignal { get; set; }

        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public MatrixModel MatrixModel { get; set; }

        public override void OnRegister()
        {
            try
            {
                PrepareWildWestSignal.AddListener(OnPrepareBernard);
                StartApplicationSignal.AddListener(OnStartApplication);
                // The scatter-pick listener is added in OnStartApplication, after the view is
                // initialized, not here.
                _view.FadeOutFinishedSignal.AddListener(OnFadeFinished);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                PrepareWildWestSignal.RemoveListener(OnPrepareBernard);
                StartApplicationSignal.RemoveListener(OnStartApplication);
                _view.ScatterPickedSignal.RemoveListener(OnScatterPicked);
                _view.FadeOutFinishedSignal.RemoveListener(OnFadeFinished);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnStartApplication(InitializationDto initDto)
        {
            try
            {
                _view.Initialize();
                // Subscribing only after Initialize means picks are handled only once the
                // application has started.
                _view.ScatterPickedSignal.AddListener(OnScatterPicked);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnPrepareBernard()
        {
            try
            {
                // This try block covers only starting the coroutine; an exception after the
                // 4.5-second wait is not caught here.
                StartCoroutine(DelayedStart(4.5f));
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnScatterPicked(int reelID)
        {
            try
            {
                // Strange signals dispatch synchronously, so any handler of
                // ChangeStateToShowWinSignal still sees the earlier PreviousGameState.
                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                ChangeStateToShowWinSignal.Dispatch();
                this.GameModel.PreviousGameState = Enums.GameStates.BonusFinishedWithWin;
                CleanupSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private IEnumerator DelayedStart(float time)
        {
            yield return new WaitForSeconds(time);

            StopAutoPlaySignal.Dispatch();
            
            // SymbolMatrix and BernardWinnings are read when the wait ends, not when the signal
            // fired, and only after cleanup has been dispatched.
            CleanupSignal.Dispatch();
            _view.Setup(GameModel.SymbolMatrix, AlpinistModel.BernardWinnings);
            _view.StartBernardPicking();
            HideLineSignal.Dispatch();
        }

        private void OnFadeFinished()
        {
            // A fade-out while the view reports IsStarting leaves picking untouched; any other
            // fade-out resets it.
            if (!_view.IsStarting)
            {
                _view.ResetPicking();
            }
        }
    }
}
