/*
 * Drives the change-denomination button. A click dispatches ChangeDenominationSignal, and each
 * game-state change enables the button only in the CanPlay state. It inherits ButtonUIMediator's
 * ButtonEnableSignal handling, so that signal can also toggle the button, subject to the base
 * auto-play check. Both handlers log and swallow their exceptions.
 */
namespace Assets.Scripts._Views.Mediators.Buttons
{
    using System;

    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts._Views.UIs.Buttons;
    using Assets.Scripts.Enums;
    using Assets.Scripts.GameStates;
    using Assets.Scripts.Utilities;

    using strange.extensions.mediation.impl;

    public class ChangeDenominationUIMediator : ButtonUIMediator
    {
        #region Properties and Fields

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public ChangeDenominationSignal ChangeDenominationSignal { get; set; }

        /// <summary>
        /// Stores the injected view in the inherited buttonView field, so the base
        /// ButtonEnableSignal handler acts on this button.
        /// </summary>
        [Inject]
        public ChangeDenominationButtonUI View
        {
            set
            {
                this.buttonView = value;
            }
        }

        #endregion

        #region Public, specifically defined

        /// <summary>
        /// The view is initialized before its click signal is subscribed. base.OnRegister runs last
        /// and adds the ButtonEnableSignal listener.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                this.buttonView.Initialize();

                this.buttonView.ButtonClickedSignal.AddListener(this.OnButtonClicked);
                this.GameStateChangedSignal.AddListener(this.OnGameStateChanged);
                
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
                this.GameStateChangedSignal.RemoveListener(this.OnGameStateChanged);
                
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
        /// No auto-play or bonus flag is consulted here: CanPlay enables the button and any other
        /// state disables it.
        /// </summary>
        private void OnGameStateChanged(IState state)
        {
            try
            {
                this.buttonView.Enable(state.GameStateType == GameStates.CanPlay);
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Dispatches with no payload; the denomination change is left to the signal's listeners.
        /// </summary>
        private void OnButtonClicked()
        {
            try
            {
                this.ChangeDenominationSignal.Dispatch();
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        #endregion
    }
}
