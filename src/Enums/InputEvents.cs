/*
 * Key and wheel input events; T, W and Z have no member, so values are not alphabet positions:
 * UKeyDown is 20.
 */
namespace Assets.Scripts.Enums
{
    public enum InputEvents
    {
        SpaceDown, AKeyDown, BKeyDown, CKeyDown, DKeyDown, EKeyDown, FKeyDown, GKeyDown, HKeyDown, IKeyDown,
        JKeyDown, KKeyDown, LKeyDown, MKeyDown, NKeyDown, OKeyDown, PKeyDown, QKeyDown, RKeyDown, SKeyDown,
        UKeyDown, VKeyDown, XKeyDown, YKeyDown, WheelUp, WheelDown
    }
}
