/*
 * Lists the kinds of game that can be current, Regular through Poker.
 */
namespace Assets.Scripts.Enums
{
    public enum CurrentGameType
    {
        Regular,
        Bonus,
        FreeSpins,
        CashOnReelsBonus,
        PlayerShuffle,
        Poker
    }
}
