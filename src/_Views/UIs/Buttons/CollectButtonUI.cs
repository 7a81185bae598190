/*
 * Collect button that shows passiveObj exactly while the button itself is disabled.
 */
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class CollectButtonUI : ButtonUI
    {
        public GameObject passiveObj;
        public override void Enable(bool enable)
        {
            base.Enable(enable);
            passiveObj.SetActive(!enable);
        }
    }
}
