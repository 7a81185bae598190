/*
 * Poker win kinds; None, the only member, is zero.
 */
namespace Assets.Scripts.Enums
{
    public enum PokerWinTypes
    {
        None
    }
}
