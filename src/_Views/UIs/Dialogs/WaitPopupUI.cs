/*
 * Starts hidden; Show activates or deactivates the popup and, only when showing, writes the text
 * into the first TextMesh beneath it.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Dialogs
{
    public class WaitPopupUI : View
    {
        protected override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
        }

        public void Show(bool show, string text)
        {
            gameObject.SetActive(show);
            if (show)
                GetComponentInChildren<TextMesh>().text = text;
        }
    }
}
