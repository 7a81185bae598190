// ReSharper disable UnusedAutoPropertyAccessor.Global
namespace Assets.Scripts._Views.Mediators.Buttons
{
    using System;

    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts._Views.UIs.Buttons;
    using Assets.Scripts.Enums;
    using Assets.Scripts.Utilities;

    using strange.extensions.mediation.impl;

    /// <summary>
    /// Pairs with the no-button mediator: both listen to EnableDoubleUpButtonsSignal, so they are
    /// enabled and disabled together. A click here dispatches DoubleUpStartSignal with false before
    /// disabling only this button. The base class's ButtonEnableSignal handling also applies to
    /// this button.
    /// </summary>
    public class DoubleUpButtonYesUIMediator : ButtonUIMediator
    {
        #region Properties and Fields

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public EnableDoubleUpButtonsSignal EnableDoubleUpButtonsSignal { get; set; }
        
        [Inject]
        public DoubleUpStartSignal DoubleUpStartSignal { get; set; }
        
        /// <summary>
        /// Stores the view in the inherited buttonView field, so ButtonUIMediator's enable handler
        /// also acts on this button.
        /// </summary>
        [Inject]
        public DoubleUpButtonYesUI View
        {
            set
            {
                this.buttonView = value;
            }
        }

        #endregion

        #region Public, specifically defined

        /// <summary>
        /// Initialize runs before the click subscription. base.OnRegister runs last and adds the
        /// ButtonEnableSignal listener; an exception earlier on skips it.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                this.buttonView.Initialize();

                this.buttonView.ButtonClickedSignal.AddListener(this.OnButtonClicked);
                this.EnableDoubleUpButtonsSignal.AddListener(this.OnEnableDoubleUpButtons);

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
                this.EnableDoubleUpButtonsSignal.RemoveListener(this.OnEnableDoubleUpButtons);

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
        /// Applies the flag directly, with no auto-play or error check, unlike the base handler.
        /// </summary>
        private void OnEnableDoubleUpButtons(bool enable)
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
        /// Dispatches DoubleUpStartSignal with false, then disables itself; the no button is left
        /// as it is. What false means is left to the signal's listeners.
        /// </summary>
        private void OnButtonClicked()
        {
            try
            {
                this.DoubleUpStartSignal.Dispatch(false);
                this.buttonView.Enable(false);
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        #endregion
    }
}
