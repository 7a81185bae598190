/*
 * Drives the free-spins label through a bonus. It shows the label when a bonus starts, unless the
 * model holds exactly one gratis turn, counts new free spins in, updates the number, and hides the
 * label when the bonus finishes or free spins are hidden. When the view reports that its own count
 * has finished, the mediator dispatches ChangeGameStateSignal with CanPlay. Listeners on the
 * view's signal and on the injected signals are paired in OnRegister and OnRemove. Every handler
 * logs its exceptions through the injected logger.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Labels
{
    public class BonusLabelUIMediator : Mediator
    {
        private BonusLabelUI _view;

        [Inject]
        public StartBonusSignal StartBonusSignal { get; set; }
        [Inject]
        public FinishBonusSignal FinishBonusSignal { get; set; }
        [Inject]
        public FreeSpinsUpdatedSignal FreeSpinsUpdatedSignal { get; set; }
        [Inject]
        public NewFreeSpinsCountSignal NewFreeSpinsCountSignal { get; set; }
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }
        [Inject]
        public HideFreeSpinsSignal HideFreeSpinsSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public BonusLabelUI View { set { _view = value; } }

        public override void OnRegister()
        {
            try
            {
                // The view's own signal is subscribed first. If this line throws, none of the
                // injected-signal registrations below happen, and the catch only logs the
                // exception.
                _view.FreeSpinsCountFinishedSignal.AddListener(OnFreeSpinsCountFinished);
                StartBonusSignal.AddListener(OnStartBonus);
                FinishBonusSignal.AddListener(OnFinishBonus);
                FreeSpinsUpdatedSignal.AddListener( OnFreeSpinsUpdated);
                NewFreeSpinsCountSignal.AddListener(OnNewFreeSpinsCount);
                HideFreeSpinsSignal.AddListener(OnHideFreeSpins);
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
                _view.FreeSpinsCountFinishedSignal.RemoveListener(OnFreeSpinsCountFinished);
                StartBonusSignal.RemoveListener(OnStartBonus);
                FinishBonusSignal.RemoveListener(OnFinishBonus);
                FreeSpinsUpdatedSignal.RemoveListener(OnFreeSpinsUpdated);
                NewFreeSpinsCountSignal.RemoveListener(OnNewFreeSpinsCount);
                HideFreeSpinsSignal.RemoveListener(OnHideFreeSpins);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnHideFreeSpins()
        {
            try
            {
                _view.Show(false);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnFreeSpinsCountFinished()
        {
            try
            {
                // Runs whenever the view finishes counting, including the count started by
                // OnNewFreeSpinsCount, and moves the game to CanPlay.
                ChangeGameStateSignal.Dispatch(Enums.GameStates.CanPlay);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnNewFreeSpinsCount(int value)
        {
            try
            {
                // The label is shown before counting starts, so the count is visible from its
                // first value.
                _view.Show(true);
                _view.StartCounting(value);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnFreeSpinsUpdated(int value)
        {
            try
            {
                // Only the number is passed on; showing and hiding are left to the other handlers.
                _view.SetIntegerValue(value);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnStartBonus()
        {
            try
            {
                // Example: a GratisTurns of 1 leaves the label hidden at bonus start, while 0 or 5
                // shows it. A hidden label can still appear later through OnNewFreeSpinsCount.
                if (CreditAndWinModel.GratisTurns != 1)
                { 
                    _view.Show(true);
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnFinishBonus()
        {
            try
            {
                // Hides the label the same way as OnHideFreeSpins; both handlers only call
                // Show(false).
                _view.Show(false);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
