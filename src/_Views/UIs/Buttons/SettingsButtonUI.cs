/*
 * Settings button that is forced on in both Initialize and Start, logging each step and whether
 * its BoxCollider is enabled.
 */
using Assets.Scripts._Controllers;
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class SettingsButtonUI : ButtonUI
    {
        public override void Initialize()
        {
			Debug.Log ("--------------Initialize Settings Button");
            ButtonClickedSignal = new ButtonClickedSignal();
			// UIButton must already be set here; unlike Start, this Initialize does not look it
			// up.
			UIButton.isEnabled = IsEnabled = true;
			// A BoxCollider must be present on this object, or reading its enabled flag for the
			// log fails.
			Debug.Log ("--------------Initialize : Settings Button box collider : " + transform.GetComponent<BoxCollider>().enabled);
        }

        protected override void Start()
        {
            Debug.Log ("--------------Start Settings Button");
            UIButton = this.GetComponentInParent<UIButton>();
            UISprite = this.GetComponentInParent<UISprite>();

			UIButton.isEnabled = IsEnabled = true;
            IsClicked = false;

            base.Start();
			Debug.Log ("--------------Start : Settings Button box collider : " + transform.GetComponent<BoxCollider>().enabled);
        }
    }
}
