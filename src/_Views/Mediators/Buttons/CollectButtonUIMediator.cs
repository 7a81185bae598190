/*
 * Handles the collect button of the red/black round. RedBlackCollectButtonEnableSignal sets
 * whether it is enabled. A click ends the round with a win: it disables this button, records the
 * collect in RedBlackModel, disables the double-up buttons and the red/black buttons through their
 * signals, dispatches RedBlackEndWithWinSignal and clears the last played card.
 * ContinueButtonUIMediator listens to the same enable signal, so both buttons switch together.
 */
namespace Assets.Scripts._Views.Mediators.Buttons
{
    using System;

    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts._Models;
    using Assets.Scripts._Views.UIs.Buttons;
    using Assets.Scripts.Enums;
    using Assets.Scripts.GameStates;
    using Assets.Scripts.Utilities;

    using strange.extensions.mediation.impl;

    public class CollectButtonUIMediator : ButtonUIMediator
    {
        #region Properties and Fields

        [Inject]
        public RedBlackCollectButtonEnableSignal RedBlackCollectButtonEnableSignal { get; set; }

        [Inject]
        public RedBlackEndWithWinSignal RedBlackEndWithWinSignal { get; set; }

        [Inject]
        public EnableDoubleUpButtonsSignal EnableDoubleUpButtonsSignal { get; set; }

        [Inject]
        public RedBlackModel RedBlackModel { get; set; }

        [Inject]
        public CollectButtonUI View
        {
            set
            {
                this.buttonView = value;
            }
        }

        #endregion

        #region Public, specifically defined

        public override void OnRegister()
        {
            try
            {
                this.buttonView.Initialize();

                this.buttonView.ButtonClickedSignal.AddListener(this.OnButtonClicked);
                this.RedBlackCollectButtonEnableSignal.AddListener(this.OnEnableCollectButton);

                base.OnRegister();
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                this.buttonView.ButtonClickedSignal.RemoveListener(this.OnButtonClicked);
                this.RedBlackCollectButtonEnableSignal.RemoveListener(this.OnEnableCollectButton);

                base.OnRemove();
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Applies the flag as given, with no game-state or auto-play check.
        /// </summary>
        private void OnEnableCollectButton(bool enable)
        {
            try
            {
                this.buttonView.Enable(enable);
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Clicks are ignored while the game is in error or quitting, or once RedBlackModel reports
        /// that a red/black button was clicked.
        /// </summary>
        private void OnButtonClicked()
        {
            try
            {
                if (this.GameModel.IsInError || this.GameModel.IsQuitting || this.RedBlackModel.RedBlackButtonsClicked)
                {
                    return;
                }

                // The button is disabled and CollectButtonClicked is set before any signal is
                // dispatched, so the listeners of those signals already see the collect recorded.
                this.buttonView.Enable(false);
                this.RedBlackModel.CollectButtonClicked = true;
                this.EnableDoubleUpButtonsSignal.Dispatch(false);
                // This dispatch reaches this mediator's own OnEnableCollectButton as well as the
                // continue button's, which disables both buttons.
                this.RedBlackCollectButtonEnableSignal.Dispatch(false);
                this.RedBlackEndWithWinSignal.Dispatch();
                // Reset to 0 only after the end-with-win dispatch, so that signal's listeners
                // still see the last card value.
                this.RedBlackModel.LastPlayedCard = 0;
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        #endregion
    }
}
