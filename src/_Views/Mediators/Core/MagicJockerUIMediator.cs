/*
 * Hides the MagicJocker view when a bonus starts and shows it again when the bonus finishes.
 * Listeners are attached in OnRegister and detached in OnRemove.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class MagicJockerUIMediator : Mediator
    {
        /// <summary>
        /// Injected through the write-only View property; both handlers call into it.
        /// </summary>
        private MagicJockerUI _view;
        
        [Inject]
        public StartBonusSignal StartBonusSignal { get; set; }

        [Inject]
        public FinishBonusSignal FinishBonusSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public MagicJockerUI View
        {
            set { _view = value; }
        }

        /// <summary>
        /// An exception while attaching is logged, and a listener attached before the failing call
        /// stays attached. base.OnRegister is not called here.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                StartBonusSignal.AddListener(OnStartBonus);
                FinishBonusSignal.AddListener(OnFinishBonus);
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
                StartBonusSignal.RemoveListener(OnStartBonus);
                FinishBonusSignal.RemoveListener(OnFinishBonus);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Runs on every bonus start; a failure in the view is logged and the signal's other
        /// listeners are not affected by it here.
        /// </summary>
        private void OnStartBonus()
        {
            try
            {
                _view.Hide();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Runs on every bonus finish and reverses the hide done in OnStartBonus.
        /// </summary>
        private void OnFinishBonus()
        {
            try
            {
                _view.Show();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }
    }
}
