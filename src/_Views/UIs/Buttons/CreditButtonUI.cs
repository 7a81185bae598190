/*
 * Credit button driven by a UIToggle: each toggle change dispatches the click signal, and the
 * object starts hidden until Show is called.
 */
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class CreditButtonUI : ButtonUI
    {
        private UIToggle _uiToggle;

        public override void Initialize()
        {
            ButtonClickedSignal = new ButtonClickedSignal();
            _uiToggle = gameObject.GetComponent<UIToggle>();
            EventDelegate.Add(_uiToggle.onChange, OnToggleChanged);
            Enable(true);
            // Enable runs before the object is hidden, so the toggle is ready once Show activates
            // it.
            gameObject.SetActive(false);
        }

        void OnToggleChanged()
        {
            ButtonClickedSignal.Dispatch();
        }

		public override void ClickOnce ()
		{
		
		}

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public override void Enable(bool enable)
        {
            // While the toggle is checked, enable requests are ignored and IsEnabled keeps its old
            // value.
            if (!_uiToggle.value)
                _uiToggle.enabled = IsEnabled = enable;
        }
    }
}
