/*
 * Connects the help view to controller signals. Help screen updates pass the bet, bet type and
 * line number to the view's labels. While the double-up screen is shown, the help view is hidden,
 * but only if the view's HideHelpOnGamble flag is set.
 */
using System;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts._Controllers.Signals;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class HelpUIMediator : Mediator
    {
        private HelpUI _view;

        #region Injected UI
        
        [Inject]
        public UpdateHelpScreen UpdateHelpScreen { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }

        [Inject]
        public HelpUI View
        {
            set { _view = value; }
        }
        #endregion

        #region Unity methods

        public override void OnRegister()
        {

            try
            {
                _view.Initialize();
                UpdateHelpScreen.AddListener(OnUpdateHelpScreen);
                ShowDoubleUpScreenSignal.AddListener(OnDoubleUpScreen);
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
                UpdateHelpScreen.RemoveListener(OnUpdateHelpScreen);
                ShowDoubleUpScreenSignal.RemoveListener(OnDoubleUpScreen);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Inverts the flag: showing double-up hides help, and hiding it shows help again. With
        /// HideHelpOnGamble off, the signal is ignored.
        /// </summary>
        private void OnDoubleUpScreen(bool show)
        {
            if (_view.HideHelpOnGamble)
            {
                _view.Show(!show);
            }
        }

        /// <summary>
        /// Label update errors are logged here and not passed back to whoever dispatched the
        /// signal.
        /// </summary>
        private void OnUpdateHelpScreen(int currentBet, BetTypes betType, int lineNumber)
        {
            try
            {
                _view.UpdateLabels(currentBet,betType,lineNumber);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
