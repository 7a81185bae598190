/*
 * Retry button whose Initialize fetches its UIButton and UISprite from itself or a parent and then
 * enables it.
 */
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class RetryButtonUI : ButtonUI
    {
        public override void Initialize()
        {
            ButtonClickedSignal = new ButtonClickedSignal();
            UIButton = this.GetComponentInParent<UIButton>();
            UISprite = this.GetComponentInParent<UISprite>();

            Enable(true);
        }

		public override void Enable (bool enable)
		{
			// The argument is ignored; every call turns the button on.
			UIButton.isEnabled = IsEnabled = true;
		}
    }
}
