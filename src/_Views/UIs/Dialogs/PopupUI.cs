/*
 * A popup that hides itself on Start; Show activates it and writes the three given texts into
 * children named Header, Message and Exception.
 */
using UniExtensions;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Dialogs
{
    public class PopupUI : View
    {
        protected override void Start()
        {
            base.Start();
            Hide();
        }

        public void Show(string header, string message, string exception)
        {
            gameObject.SetActive(true);
            gameObject.FindChild("Header").GetComponent<TextMesh>().text = header;
            gameObject.FindChild("Message").GetComponent<TextMesh>().text = message;
            gameObject.FindChild("Exception").GetComponent<TextMesh>().text = exception;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
