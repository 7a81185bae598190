/*
 * A strange Signal carrying a single int to each listener.
 */
using strange.extensions.signal.impl;

namespace Assets.Scripts._Controllers.Signals
{
    public class BetUpdatedSignal : Signal<int>
    {
        
    }
}
