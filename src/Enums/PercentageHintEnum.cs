/*
 * Declares PercentageHintEnum, an enum with no members.
 */
namespace Assets.Scripts.Enums
{
    public enum PercentageHintEnum
    {
    }
}
