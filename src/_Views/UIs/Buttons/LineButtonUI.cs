/*
 * Line button with a Mask object that is shown when the buttons are disabled and hidden when they
 * are enabled.
 */
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class LineButtonUI : ButtonUI
    {
        public GameObject Mask;

        public void EnableMaskForButtons(bool enable)
        {
            Mask.SetActive(!enable);
        }
    }
}
