/*
 * StrangeIoC signal carrying one MashineKey enum value to its listeners on Dispatch.
 */
namespace Assets.Scripts._Controllers.Signals
{
    using Assets.Slot_Assets.Scripts.Enums;
    using strange.extensions.signal.impl;

    public class MashineKeyPressedSignal : Signal<MashineKey>
    {
    }
}
