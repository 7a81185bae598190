/*
 * Pairs a Bet value with a Line value, both set by the constructor.
 */
namespace Assets.Scripts.Helpers
{
    public struct Hot777Coins
    {
        public int Bet;
        public int Line;

        public Hot777Coins(int bet, int line)
        {
            Bet = bet;
            Line = line;
        }
    }
}
