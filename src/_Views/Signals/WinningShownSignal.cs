/*
 * Strange signal passing two int arguments to listeners on each dispatch.
 */
using strange.extensions.signal.impl;

namespace Assets.Scripts._Views.Signals
{
    public class WinningShownSignal : Signal<int, int> { }
}
