/*
 * Base NGUI button view. Initialize creates the click signal, finds the button and sprite in the
 * parent hierarchy and starts the button disabled. OnClick routes to ClickOnce, which dispatches
 * only while the button is enabled.
 */
using Assets.Scripts._Views.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class ButtonUI : View
    {
        protected UIButton UIButton;
        protected bool IsEnabled;
        protected bool IsClicked;
        public UISprite UISprite;

        public ButtonClickedSignal ButtonClickedSignal { get; set; }

        public virtual void Initialize()
        {
            ButtonClickedSignal = new ButtonClickedSignal();
            UIButton = GetComponentInParent<UIButton>();
            UISprite = GetComponentInParent<UISprite>();
            // The button starts disabled, so no click dispatches until Enable(true) is called.
            Enable(false);
        }

        protected override void Start()
        {
            IsClicked = false;
            base.Start();
        }

        private void OnClick()
        {
            ClickOnce();
        }

        public virtual void ClickOnce()
        {
            if (!IsEnabled)
            {
                return;
            }

            ButtonClickedSignal.Dispatch();
        }

        public virtual void Enable(bool enable)
        {
            // Keeps NGUI's enabled state and the IsEnabled gate read by ClickOnce in step.
            UIButton.isEnabled = IsEnabled = enable;
        }
    }
}
