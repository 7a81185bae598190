/*
 * Double-up button whose enabled state also drives a child alpha tween, a mask object and a
 * subtle-animation object; the tween is looked up in Start, so Enable must not run before Start.
 */
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class DoubleUpButtonUI : ButtonUI
    { 
        private TweenAlpha _tweenAlpha;
        public GameObject ButtonsMask;
        public GameObject SubtleAnims;

        protected override void Start()
        {
            _tweenAlpha =  gameObject.GetComponentInChildren<TweenAlpha>();

            _tweenAlpha.enabled = false;

            base.Start();
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }

        public override void Enable(bool enable)
        {
            _tweenAlpha.enabled = enable;
            base.Enable (enable);
            // The mask is shown exactly when the button is disabled, and the animations only when
            // it is enabled.
            ButtonsMask.SetActive(!enable);
            SubtleAnims.SetActive(enable); 
        }
    }
}
