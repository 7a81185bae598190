/*
 * Passes each DoubleUpUpdatedSignal value to the double-up label as an integer, subscribing in
 * OnRegister and unsubscribing in OnRemove. Exceptions from the view are caught and logged through
 * the injected logger, so they do not reach the code that dispatched the signal.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Labels
{
    public class DoubleUpLabelUIMediator : strange.extensions.mediation.impl.Mediator
    {
        /// <summary>
        /// Assigned through the write-only View property by injection; OnDoubleUpUpdated is its
        /// only reader.
        /// </summary>
        private DoubleUpLabelUI _view;

        [Inject]
        public DoubleUpUpdatedSignal DoubleUpUpdatedSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public DoubleUpLabelUI View { set { _view = value; } }

        public override void OnRegister()
        {
            try
            {
                DoubleUpUpdatedSignal.AddListener(OnDoubleUpUpdated);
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
                DoubleUpUpdatedSignal.RemoveListener(OnDoubleUpUpdated);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnDoubleUpUpdated(int value)
        {
            try
            {
                // The value goes to the view unchanged. No range check is made here, so zero or
                // negative counts are passed on as they are.
                _view.SetIntegerValue(value);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
