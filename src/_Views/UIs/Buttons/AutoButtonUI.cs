/*
 * Wraps an NGUI toggle as the auto-play button. A toggle change dispatches an on or off signal and
 * disables the button, which is re-enabled two seconds later to the state last given to Enable.
 * ChangeValue and Enable are throttled by IsDelayFinished, which its own two-second coroutine
 * resets. SetEnabledButton swaps the active and inactive object pairs, and SetButtonValue swaps
 * the auto and stop objects. Initialize must run before the other members, because it creates the
 * signals and finds the toggle.
 */
using Assets.Scripts._Views.Signals;
using System.Collections;

using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class AutoButtonUI : ButtonUI
    {
        private UIToggle _uiToggle;
        /// <summary>
        /// Last value passed to Enable, which DelayedEnable restores. It is false until Enable is
        /// first called, so a toggle change before that leaves the button disabled after the delay.
        /// </summary>
        private bool _previousButtonState;
        public GameObject AutoActive;
        public GameObject AutoInactive;

        public GameObject AutoActive2;
        public GameObject AutoInactive2;
        public GameObject AutoObj, StopObj;

        public bool IsDelayFinished { get; set; }

        public ButtonToggleOnSignal ButtonToggleOnSignal { get; set; }

        public ButtonToggleOffSignal ButtonToggleOffSignal { get; set; }

        public override void Initialize()
        {
            ButtonToggleOnSignal = new ButtonToggleOnSignal();
            ButtonToggleOffSignal = new ButtonToggleOffSignal();

            _uiToggle = GetComponentInParent<UIToggle>();
            // Registers OnToggleChanged with the toggle's NGUI onChange list.
            EventDelegate.Add(_uiToggle.onChange, OnToggleChanged);
            IsDelayFinished = true;

            // Starts with both the toggle and IsEnabled on, without calling the base Enable.
            _uiToggle.enabled = IsEnabled = true;
        }

        private void OnToggleChanged()
        {
            // Both branches differ only in which signal they dispatch. Each locks the button and
            // schedules DelayedEnable after 2 seconds.
            if (_uiToggle.value)
            {
                ButtonToggleOnSignal.Dispatch();
                _uiToggle.enabled = IsEnabled = false;
                SetEnabledButton(_uiToggle.enabled);
                StartCoroutine(DelayedEnable(2.0F));
            }
            else
            {
                ButtonToggleOffSignal.Dispatch();
                _uiToggle.enabled = IsEnabled = false;
                SetEnabledButton(_uiToggle.enabled);
                StartCoroutine(DelayedEnable(2.0F));
            }
        }

        public void ChangeValue()
        {
            // Calls inside the 2-second window are dropped. A call at t=0 flips the toggle, one at
            // t=1 is ignored, and one at t=2 or later flips it again.
            if(IsDelayFinished)
            {
                IsDelayFinished = false;
                _uiToggle.value = !_uiToggle.value;
                StartCoroutine(DelayFinished(2.0F));
            }
        }

        private IEnumerator DelayFinished(float time)
        {
            yield return new WaitForSeconds(time);
            IsDelayFinished = true;
        }

        /// <summary>
        /// Same throttle as the flipping overload, but it sets the given value instead of inverting
        /// it.
        /// </summary>
        public void ChangeValue(bool enable)
        {
            if (IsDelayFinished)
            {
                IsDelayFinished = false;
                _uiToggle.value = enable;
                StartCoroutine(DelayFinished(2.0F));
            }
        }

        /// <summary>
        /// Left empty, so a click dispatches nothing from here; this button's signals come from the
        /// toggle's onChange path.
        /// </summary>
        public override void ClickOnce()
        {
        }

        /// <summary>
        /// Overrides the base without touching UIButton. It also starts the throttle, so
        /// ChangeValue is ignored for 2 seconds afterwards.
        /// </summary>
        public override void Enable(bool enable)
        {
            // Each DelayFinished coroutine runs on its own, so an earlier one can reopen the
            // window early. ChangeValue at t=0 and Enable at t=1 give IsDelayFinished true at t=2,
            // not t=3.
            IsDelayFinished = false;
            _uiToggle.enabled = IsEnabled = enable;
            _previousButtonState = enable;
            SetEnabledButton(_uiToggle.enabled);
            StartCoroutine(DelayFinished(2.0F));
        }

        private IEnumerator DelayedEnable(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            // Restores the last Enable state rather than simply re-enabling.
            _uiToggle.enabled = IsEnabled = _previousButtonState;
            SetEnabledButton(_uiToggle.enabled);
        }

        public void SetEnabledButton(bool enabled)
        {
            if(enabled)
            {
                AutoActive.SetActive(true);
                AutoActive2.SetActive(true);
                AutoInactive.SetActive(false);
                AutoInactive2.SetActive(false);
            }
            else
            {
                AutoActive.SetActive(false);
                AutoActive2.SetActive(false);
                AutoInactive.SetActive(true);
                AutoInactive2.SetActive(true);
            }
        }

        /// <summary>
        /// True shows the stop object and hides the auto object; false does the reverse.
        /// </summary>
        public void SetButtonValue(bool value)
        {
            if(value)
            {
                AutoObj.SetActive(false);
                StopObj.SetActive(true);
            }
            else
            {
                AutoObj.SetActive(true);
                StopObj.SetActive(false);
            }
        }
    }
}
