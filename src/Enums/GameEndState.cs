/*
 * Game end states numbered 0 to 4; RedBlack's explicit 4 follows BoxEnd's 3.
 */
namespace Assets.Scripts.Enums
{
    public enum GameEndState
    {
        Continue,
        AfterGable,
        Bonus,
        BoxEnd,
        RedBlack = 4
    }
}
