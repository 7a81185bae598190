/*
 * Kinds of play: reel spin, gratis spin, double-up and poker.
 */
namespace Assets.Scripts.Enums
{
    public enum GameType
    {
        ReelSpin,
        GratisSpin,
        DoubleUp,
        Poker
    }
}
