/*
 * Strange signal carrying a GameObject, a bool and an int, in that order.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Signals
{
    public class SymbolClickedSignal : Signal<GameObject, bool, int> { }
}
