/*
 * Exit-confirmation button that stays enabled: Start and Initialize both switch it on, and Enable
 * is overridden to do nothing.
 */
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class ExitNoButtonUI : ButtonUI
    {
        public override void Initialize()
        {
            ButtonClickedSignal = new ButtonClickedSignal();
            // UIButton must already be set here, because Initialize does not look it up itself.
            UIButton.isEnabled = IsEnabled = true;
        }

        protected override void Start()
        {
            UIButton = this.GetComponentInParent<UIButton>();
            UISprite = this.GetComponentInParent<UISprite>();
            UIButton.isEnabled = IsEnabled = true;
            IsClicked = false;

            base.Start();
        }

		public override void Enable (bool enable)
		{
		}
    }
}
