/*
 * How a poker game ends: RedBlack (0) or TableDeletion (1).
 */
namespace Assets.Scripts.Enums
{
    public enum PokerGameEndState
    {
        RedBlack,
        TableDeletion
    }
}
