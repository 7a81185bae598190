/*
 * Help button whose Initialize creates its click signal, finds the UIButton on itself or a parent,
 * then enables itself through the inherited Enable.
 */
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class HelpButtonUI : ButtonUI
    {
        public override void Initialize()
        {
            ButtonClickedSignal = new ButtonClickedSignal();

            UIButton = this.GetComponentInParent<UIButton>();

            Enable(true);
        }
    }
}
