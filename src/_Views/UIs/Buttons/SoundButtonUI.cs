/*
 * Sound button that forces itself on, ignores Enable calls, and shows one of several level objects
 * through ChangeValue.
 */
using Assets.Scripts._Controllers;
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class SoundButtonUI : ButtonUI
    {
        public UISprite[] Sprites;
        public GameObject[] Buttons;

        public override void Initialize()
        {
            ButtonClickedSignal = new ButtonClickedSignal();
            UIButton = this.GetComponentInParent<UIButton>();
            UISprite = this.GetComponentInParent<UISprite>();
            UIButton.isEnabled = IsEnabled = true;
        }

        public void ChangeValue(int level)
        {
            // Only one object is left active: with three Buttons, level 1 hides all and shows
            // Buttons[1], while level 3 or more changes nothing.
            if (level < Buttons.Length)
            {
                for (int i = 0; i < Buttons.Length; i++)
                {
                    Buttons[i].SetActive(false);
                }
                Buttons[level].SetActive(true);
            }

        }

		public override void Enable (bool enable)
		{
		}
    }
}
