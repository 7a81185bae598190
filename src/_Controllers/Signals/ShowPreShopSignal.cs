/*
 * StrangeIoC signal without a payload; its listeners receive no arguments on Dispatch.
 */
namespace Assets.Scripts._Controllers.Signals  
{
    using strange.extensions.signal.impl;

    public class ShowPreShopSignal : Signal
    {
    }
}
