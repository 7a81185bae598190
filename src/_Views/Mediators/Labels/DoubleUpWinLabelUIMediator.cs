/*
 * Puts the win amount on the double-up win label each time WinUpdatedSignal fires. It registers
 * and removes its listener in pairs and logs any exceptions.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;

namespace Assets.Scripts._Views.Mediators.Labels
{
    public class DoubleUpWinLabelUIMediator : strange.extensions.mediation.impl.Mediator
    {
        /// <summary>
        /// Assigned through the write-only View property by injection; OnWinUpdated is its only
        /// reader.
        /// </summary>
        private DoubleUpWinLabelUI _view;

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public DoubleUpWinLabelUI View { set { _view = value; } }

        public override void OnRegister()
        {
            try
            {
                WinUpdatedSignal.AddListener(OnWinUpdated);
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
                WinUpdatedSignal.RemoveListener(OnWinUpdated);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnWinUpdated(long value)
        {
            try
            {
                // The signal carries a long but the view takes an int, so the value is cast down.
                // Amounts outside the int range do not keep their value through the cast.
                _view.SetIntegerValue((int)value);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
