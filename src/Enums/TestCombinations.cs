/*
 * Names test combinations, numbered 0 (BonusOnly) to 7 (RoyalFlush).
 */
namespace Assets.Scripts.Enums
{
    public enum TestCombinations
    {
        BonusOnly,
        BonusWin,
        BonusAndNoWIn,
        ScatterOnly,
        ScatterandBonus,
        ScatterAndWin,
        NoWin,
        RoyalFlush
    }
}
