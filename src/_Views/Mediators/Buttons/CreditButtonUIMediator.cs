/*
 * Controls the credit button. It is shown at startup only when the InitializationDto asks for it,
 * a click dispatches ChangeCreditSignal, and every game-state change disables it. It overrides
 * OnButtonEnableSignal with an empty body, so the shared ButtonEnableSignal never changes this
 * button. No handler in this class enables the button.
 */
namespace Assets.Scripts._Views.Mediators.Buttons
{
    using System;

    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts._Models;
    using Assets.Scripts._Views.UIs.Buttons;
    using Assets.Scripts.Dtos;
    using Assets.Scripts.Enums;
    using Assets.Scripts.GameStates;
    using Assets.Scripts.Utilities;

    using strange.extensions.mediation.impl;

    public class CreditButtonUIMediator : ButtonUIMediator
    {
        #region Properties and Fields

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public ChangeCreditSignal ChangeCreditSignal { get; set; }

        [Inject]
        public StartApplicationSignal StartApplicationSignal { get; set; }

        [Inject]
        public CreditButtonUI View
        {
            set
            {
                this.buttonView = value;
            }
        }

        #endregion

        #region Public, specifically defined

        /// <summary>
        /// StartApplicationSignal is subscribed here, so the button is shown only if this mediator
        /// registers before that signal is dispatched.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                this.buttonView.Initialize();

                this.GameStateChangedSignal.AddListener(this.OnGameStateChanged);
                this.StartApplicationSignal.AddListener(this.OnStartApplication);
                this.buttonView.ButtonClickedSignal.AddListener(this.OnButtonClicked);
                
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
                this.GameStateChangedSignal.RemoveListener(this.OnGameStateChanged);
                this.StartApplicationSignal.RemoveListener(this.OnStartApplication);
                this.buttonView.ButtonClickedSignal.RemoveListener(this.OnButtonClicked);
                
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
        /// Has no try/catch, so an exception here goes back to whoever dispatched the signal. The
        /// cast matches the CreditButtonUI type assigned by the View setter. When ShowCreditButton
        /// is false nothing is done and the button's visibility is left as it is.
        /// </summary>
        private void OnStartApplication(InitializationDto initDto)
        {
            if (initDto.ShowCreditButton)
            {
                (this.buttonView as CreditButtonUI).Show();
            }
        }
        
        /// <summary>
        /// Disables the button on every state change; the state argument is not read.
        /// </summary>
        private void OnGameStateChanged(IState state)
        {
            try
            {
                this.buttonView.Enable(false);
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnButtonClicked()
        {
            try
            {
                this.ChangeCreditSignal.Dispatch();
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Left empty so that ButtonEnableSignal, including the disable dispatched by the exit
        /// button, never affects this button.
        /// </summary>
        public override void OnButtonEnableSignal(bool isEnabled)
        {
            //Do nothing
        }

        #endregion
    }
}
