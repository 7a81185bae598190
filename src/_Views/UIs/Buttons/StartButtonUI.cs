/*
 * Start/collect button driven by a four-value state: SetEnable stores the state, enables the
 * button for the active states and disables it for the inactive ones, then shows only the matching
 * text object. ActivateAnim toggles a separate subtle-animation object independently of the state.
 */
using Assets.Scripts._Controllers;
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
	public class StartButtonUI : ButtonUI
	{
		public GameObject StartButtonText;
		public GameObject StartTransparentText;
		public GameObject CollectButtonText;
		public GameObject CollectTransparentText;
        
		public GameObject SubtleAnim;

        public enum StartButtonState
		{
			StartActive,
			StartInactive,
			CollectActive,
			CollectInactive,     
		}

		/// <summary>
		/// Holds the last state passed to SetEnable; being public, it can also be read or set from
		/// outside.
		/// </summary>
		public StartButtonState _state;

		public override void Enable (bool enable)
		{
			base.Enable (enable);
		}

		public void ActivateAnim (bool active)
		{
			SubtleAnim.SetActive (active);
		}

		public void SetEnable (StartButtonState state)
		{
			_state = state;
			if (state == StartButtonState.StartActive)
			{
				Enable (true);
			}
			if (state == StartButtonState.StartInactive)
			{
				Enable (false);
			}
			if (state == StartButtonState.CollectActive)
			{
				Enable (true);
			}
			if (state == StartButtonState.CollectInactive)
			{
				Enable (false);
			}   

			ActivateText (state);
		}

		private void ActivateText (StartButtonState state)
		{
			// All four texts are hidden first so that exactly one matching text stays visible
			// afterwards.
			StartButtonText.SetActive (false);
			StartTransparentText.SetActive (false);
			CollectButtonText.SetActive (false);
			CollectTransparentText.SetActive (false);
			if (state == StartButtonState.StartActive)
			{
				StartButtonText.SetActive (true);
			}
			if (state == StartButtonState.StartInactive)
			{
				StartTransparentText.SetActive (true);
			}
			if (state == StartButtonState.CollectActive)
			{
				CollectButtonText.SetActive (true);
			}
			if (state == StartButtonState.CollectInactive)
			{
				CollectTransparentText.SetActive (true);
			}
		}
          
    }
}
