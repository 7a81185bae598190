/*
 * Handles one red or black choice button in the double-up: a click records the pick on
 * RedBlackModel, dispatches the view's RedOrBlack value and then disables the double-up buttons
 * through EnableDoubleUpButtonsSignal. The same signal enables or disables this button, so one
 * pick switches off every button listening to it. Clicks are ignored during an error, a quit, or
 * after collect was clicked.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;

namespace Assets.Scripts._Views.Mediators.Buttons
{
    public class RedBlackButtonUIMediator : ButtonUIMediator
    {
        #region Inject

        [Inject]
        public RedBlackSelectedSignal RedBlackSelectedSignal { get; set; }

        [Inject]
        public EnableDoubleUpButtonsSignal EnableDoubleUpButtonsSignal { get; set; }

        [Inject]
        public RedBlackModel RedBlackModel { get; set; }

        [Inject] public RedBlackButtonUI View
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
                EnableDoubleUpButtonsSignal.AddListener(OnEnableDoubleUpButtons);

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
                EnableDoubleUpButtonsSignal.RemoveListener(OnEnableDoubleUpButtons);

                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// The only path by which this mediator changes the button's enabled state.
        /// </summary>
        private void OnEnableDoubleUpButtons(bool enable)
        {
            try
            {
                buttonView.Enable(enable);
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
                // Checked before any state is touched, so an ignored click leaves
                // RedBlackButtonsClicked unchanged.
                if (GameModel.IsInError || GameModel.IsQuitting ||
                    RedBlackModel.CollectButtonClicked)
                {
                    return;
                }

                // Set before the dispatch so handlers of RedBlackSelectedSignal can already see
                // that a choice was made.
                RedBlackModel.RedBlackButtonsClicked = true;

                RedBlackSelectedSignal.Dispatch(((RedBlackButtonUI)buttonView).RedOrBlack);

                // This mediator also listens to this signal, so the dispatch disables this button
                // as well, blocking a second pick.
                EnableDoubleUpButtonsSignal.Dispatch(false);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
