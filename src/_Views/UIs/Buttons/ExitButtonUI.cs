/*
 * Button type with no members of its own; all behaviour comes from ButtonUI.
 */
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Buttons
{
    public class ExitButtonUI : ButtonUI
    {
    }
}
