/*
 * Plain holder for one play's amounts: basic and replay bets, win and bonus win. They are set
 * through the full constructor, or through the properties after the empty one.
 */
namespace Assets.Scripts.TCP
{
    public class PlayStruct
    {
        #region - Constructors -

        public PlayStruct(long basicBet, long replayBet, long win, long bonusWin)
        {
            BasicBet = basicBet;
            ReplayBet = replayBet;
            Win = win;
            BonusWin = bonusWin;
        }

        public PlayStruct()
        {
        }

        #endregion

        #region - Properties -

        public long BasicBet { get; set; }

        public long ReplayBet { get; set; }

        public long Win { get; set; }

        public long BonusWin { get; set; }

        #endregion
    }
}
