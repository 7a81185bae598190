/*
 * Shows or hides the wait popup each time ShowWaitPopupSignal is dispatched. The signal's flag
 * goes straight to the view together with the localized Processing text.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Dialogs;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;

using SmartLocalization;

namespace Assets.Scripts._Views.Mediators.Dialogs
{
    public class WaitPopupUIMediator : strange.extensions.mediation.impl.Mediator
    {
        /// <summary>
        /// Assigned through the write-only View property by injection before OnRegister runs.
        /// </summary>
        private WaitPopupUI _view;

        [Inject]
        public ShowWaitPopupSignal ShowWaitPopupSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public WaitPopupUI View { set { _view = value; } }

        public override void OnRegister()
        {
            try
            {
                ShowWaitPopupSignal.AddListener(OnShowWaitPopup);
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
                ShowWaitPopupSignal.RemoveListener(OnShowWaitPopup);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// PopupUIMediator dispatches this signal with false to clear the wait popup before it
        /// shows an error dialog.
        /// </summary>
        void OnShowWaitPopup(bool show)
        {
            try
            {
                // The text is fetched from LanguageManager on every dispatch, hide requests
                // included, so each show uses the text for the language active at that moment.
                _view.Show(show, LanguageManager.Instance.GetTextValue(Strings.Processing));
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
