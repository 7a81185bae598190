/*
 * Holds gamble-round counters, card history, wins, limit and click flags; the empty constructor
 * leaves every int at 0, every bool false and both history arrays null.
 */
using Assets.Scripts.Enums;

namespace Assets.Scripts._Models
{
    using Assets.Scripts.Enums;

    public class RedBlackModel
    {
        public RedBlackModel()
        {
        }
        public int CurrentGambleAttempt { get; set; }
        public int LastPlayedCard { get; set; }
        public int PlayerCardNumber { get; set; }
        public int PlayerCardSign { get; set; }
        public int LastPickedCardSign { get; set; }
        public int LastPickedCardNumber { get; set; }
        public int[] CardHistoyNumbers { get; set; }
        public int[] CardHistoySigns { get; set; }
        public int LastWin { get; set; }
        public int PossibleWin { get; set; }
        public int RecallWin { get; set; }
        public int Limit { get; set; }
        public int GambleAttemptsLeft { get; set; }
        public bool IsInitialStart { get; set; }
        public int LimitDifference { get; set; }
        /// <summary>
        /// These two flags have internal setters, so only code in the same assembly can set them.
        /// </summary>
        public bool CollectButtonClicked { get; internal set; }
        public bool RedBlackButtonsClicked { get; internal set; }
        public bool IsAfterRecall { get; set; }

    }
}
