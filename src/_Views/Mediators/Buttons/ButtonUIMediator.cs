/*
 * Base mediator for button views. Each subclass stores its concrete view in buttonView, and this
 * class wires the shared ButtonEnableSignal to the virtual OnButtonEnableSignal, so one dispatch
 * reaches every button whose mediator calls base.OnRegister.
 */
namespace Assets.Scripts._Views.Mediators.Buttons
{
    using System;

    using Assets.Scripts._Models;
    using Assets.Scripts._Views.Signals;
    using Assets.Scripts._Views.UIs.Buttons;
    using Assets.Scripts.Enums;
    using Assets.Scripts.Utilities;

    using strange.extensions.mediation.impl;

    public class ButtonUIMediator : Mediator
    {
        /// <summary>
        /// Assigned by each subclass's injected View setter, and read by both this class and the
        /// subclasses.
        /// </summary>
        protected ButtonUI buttonView;

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void OnRegister()
        {
            try
            {
                this.ButtonEnableSignal.AddListener(this.OnButtonEnableSignal);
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
                this.ButtonEnableSignal.RemoveListener(this.OnButtonEnableSignal);
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// The flag is applied whenever GameModel is not in auto-play. During auto-play it is
        /// applied only to disable the button, and only while the game is in error or quitting.
        /// Example: with auto-play on, IsQuitting true and isEnabled false, the button is disabled;
        /// the same call with isEnabled true is ignored. A null GameModel blocks both branches.
        /// </summary>
        public virtual void OnButtonEnableSignal(bool isEnabled)
        {
            try
            {
                if (this.GameModel != null && !this.GameModel.IsInAutoPlay || 
                    this.GameModel != null && this.GameModel.IsInAutoPlay && 
                    (this.GameModel.IsInError || this.GameModel.IsQuitting) && !isEnabled)
                {
                    this.buttonView.Enable(isEnabled);
                }
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }
    }
}
