/*
 * Restarts the application from the retry button: a click dispatches StartApplicationSignal with a
 * new InitializationDto whose UserUid is Guid.Empty, then shows the wait popup. Registration
 * initialises the injected view and attaches the click listener before the base registration, and
 * removal detaches it.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;

namespace Assets.Scripts._Views.Mediators.Buttons
{
    public class RetryButtonUIMediator : ButtonUIMediator
    {
        #region Inject

        [Inject]
        public StartApplicationSignal StartApplicationSignal { get; set; }

        [Inject]
        public ShowWaitPopupSignal ShowWaitPopupSignal { get; set; }

        [Inject] public RetryButtonUI View
        {
            set { buttonView = value; }
        }

        #endregion

        public override void OnRegister()
        {
            try
            {
                buttonView.Initialize();
                buttonView.ButtonClickedSignal.AddListener(OnButtonClicked);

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
                buttonView.ButtonClickedSignal.RemoveListener(OnButtonClicked);

                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnButtonClicked()
        {
            try
            {
                StartApplicationSignal.Dispatch(new InitializationDto {UserUid = Guid.Empty});
                // The wait popup is requested after the start signal, so it is not shown when that
                // dispatch throws; each further click repeats both dispatches.
                ShowWaitPopupSignal.Dispatch(true);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
