/*
 * Mode kinds: None is the default zero, Normal is 1.
 */
namespace Assets.Scripts.Enums
{
    public enum ModeTypes
    {
        None,
        Normal
    }
}
