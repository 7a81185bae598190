/*
 * Two bet kinds with fixed values: money 0, credit 1.
 */
namespace Assets.Scripts.Enums
{
    public enum BetTypes
    {
        Money = 0,
        Credit = 1
    }
}
