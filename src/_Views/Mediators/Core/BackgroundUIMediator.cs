/*
 * Switches the background with bonus play: StartBonusSignal leads to ChangeBackground(true) and
 * FinishBonusSignal to ChangeBackground(false). Both listeners are attached in OnRegister and
 * detached in OnRemove, and each handler logs exceptions instead of rethrowing them.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Core;

// ReSharper disable RedundantUsingDirective
using System;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;

// ReSharper restore RedundantUsingDirective

namespace Assets.Scripts._Views.Mediators.Core
{
    public class BackgroundUIMediator : Mediator
    {
        private BackgroundUI _view;

        public BackgroundUIMediator()
        {
        }

        [Inject]
        public BackgroundUI View
        {
            set { _view = value; }
        }

        [Inject]
        public StartBonusSignal StartBonusSignal { get; set; }
        [Inject]
        public FinishBonusSignal FinishBonusSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        public override void OnRegister()
        {
            try
            {
                // If the first AddListener throws, the second is never attached and
                // base.OnRegister is skipped; the error is only logged.
                StartBonusSignal.AddListener(OnStartBonus);
                FinishBonusSignal.AddListener(OnFinishBonus);
                base.OnRegister();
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
                StartBonusSignal.RemoveListener(OnStartBonus);
                FinishBonusSignal.RemoveListener(OnFinishBonus);
                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnStartBonus()
        {
            try
            {
                // Passes true when bonus play starts; OnFinishBonus passes false when it ends.
                _view.ChangeBackground(true);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnFinishBonus()
        {
            try
            {
                _view.ChangeBackground(false);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
