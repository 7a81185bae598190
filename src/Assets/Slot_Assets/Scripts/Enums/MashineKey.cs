/*
 * Declares MashineKey, an enum with no members.
 */
namespace Assets.Slot_Assets.Scripts.Enums
{
    public enum MashineKey
    {
    }
}
