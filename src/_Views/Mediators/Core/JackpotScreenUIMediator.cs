/*
 * Drives the jackpot screen view from three signals. A jackpot win starts a glow animation and
 * fades in the congratulations for that jackpot type. The end of the win presentation stops the
 * glow, and a jackpot value update hides the congratulations. Listeners are attached in OnRegister
 * and detached in OnRemove, and the view arrives through the injected write-only View property.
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
    public class JackpotScreenUIMediator : Mediator
    {
        /// <summary>
        /// Set only through the injected View property; every handler below calls into it, so it
        /// has to be injected before any of the signals fire.
        /// </summary>
        private JackpotScreenUI _view;

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public ShowJackpotWinSignal ShowJackpotWinSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public ShowJackpotWinFinishedSignal ShowJackpotWinFinishedSignal { get; set; }

        [Inject]
        public JackpotUpdatedSignal JackpotUpdatedSignal { get; set; }

        [Inject]
        public JackpotScreenUI View
        {
            set { _view = value; }
        }

        private void Start()
        {

        }

        /// <summary>
        /// An exception while attaching is logged, and listeners attached before the failing call
        /// stay attached.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                ShowJackpotWinSignal.AddListener(OnShowJackpotWin);
                JackpotUpdatedSignal.AddListener(OnJackpotUpdated);
                ShowJackpotWinFinishedSignal.AddListener(OnShowJackpotWinFinished);
                base.OnRegister();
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
                ShowJackpotWinSignal.RemoveListener(OnShowJackpotWin);
                JackpotUpdatedSignal.RemoveListener(OnJackpotUpdated);
                ShowJackpotWinFinishedSignal.RemoveListener(OnShowJackpotWinFinished);
                base.OnRemove();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Both arguments are ignored: any jackpot value update hides the congratulations. This
        /// handler has no try/catch, so an exception from the view reaches the dispatcher of the
        /// signal.
        /// </summary>
        private void OnJackpotUpdated(int jackpotType, int jackpotValue)
        {
            _view.HideCongrats();
        }

        /// <summary>
        /// The glow starts before the fade-in. Only the type selects what the view shows;
        /// jackpotValue is not passed on.
        /// </summary>
        private void OnShowJackpotWin(int jackpotType, float jackpotValue)
        {
            try
            {
                _view.StartGlowAnim(jackpotType);
                _view.FadeInCongrats(jackpotType);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Stops the glow started in OnShowJackpotWin; the type argument is not passed on because
        /// StopGlowAnim takes none.
        /// </summary>
        private void OnShowJackpotWinFinished(int jackpotType)
        {
            try
            {
                _view.StopGlowAnim();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }
    }
}
