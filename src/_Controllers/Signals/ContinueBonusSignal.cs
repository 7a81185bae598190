/*
 * StrangeIoC signal that hands one GameStates value to its listeners on Dispatch.
 */
namespace Assets.Scripts._Controllers.Signals  
{
    using Assets.Scripts.Enums;
    using strange.extensions.signal.impl;

    public class ContinueBonusSignal : Signal<GameStates>
    {
    }
}
