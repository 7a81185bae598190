/*
 * Hides the shop object as it starts and lets callers show or hide it by activating or
 * deactivating the GameObject.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Dialogs
{
    public class ShopUI : View
    {
        protected override void Start()
        {
            base.Start();
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
