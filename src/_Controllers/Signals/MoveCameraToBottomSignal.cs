/*
 * A strange Signal with no payload; Dispatch is called with no arguments.
 */
using strange.extensions.signal.impl;

namespace Assets.Scripts._Controllers.Signals
{
    public class MoveCameraToBottomSignal : Signal
    {
    }
}
