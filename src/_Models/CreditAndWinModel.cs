/*
 * Plain data holder for credit, bet, win, denomination, free-game, double-up and scatter values;
 * it has no logic beyond constructor defaults, so every rule about these values lives in the code
 * that reads and writes them. Credit fields are long while bets and wins are int, so a comparison
 * such as CurrentCredit < TotalBet widens the int side to long.
 */
using Assets.Scripts.Enums;
using System.Collections.Generic;

namespace Assets.Scripts._Models
{
    using Assets.Scripts.Enums;
    using strange.extensions.signal.impl;
    using System.Collections.Generic;

    public class CreditAndWinModel
    {
        public CreditAndWinModel()
        {
            // Defaults to 1 rather than 0; if used as an index into PotentialBets it selects 10,
            // not the first entry 5.
            PotentialBetIndex = 1;
            PotentialBets = new[] { 5, 10, 15, 20, 25, 30 };
            // These dictionaries start empty; reading a missing key through the indexer throws
            // KeyNotFoundException, so TryGetValue or ContainsKey is needed first.
            CurrencyPerGame = new Dictionary<int, string>();
            DenominationsPerGame = new Dictionary<int, int[]>();
            BetsPerGame = new Dictionary<int, int[]>();
            BetsForDenomination = new Dictionary<int, int[]>();
            BetType = BetTypes.Money;
            // Three zero entries, the same count GameModel sets as its NumberOfJackpots default.
            PreviousJackpots = new List<int>() { 0, 0, 0 };
        }
        public long CurrentCredit { get; set; }
        public BetTypes BetType { get; set; }
        public long ShownCredit { get; set; }
        public int Bet { get; set; }
        public int PotentialBetIndex { get; set; }

        public int Line { get; set; }
        public int LineIndex { get; set; }

        public int NumberOfWinLines { get; set; }
        public int TotalBet { get; set; }

        public int RegularWin { get; set; }
        public int SumWin { get; set; }
        public int SpecialSumWin { get; set; }
        public int ScatterWin { get; set; }
        public int SpreadSymbolId { get; set; }
        public int PreviousScatterWin { get; set; }
        public int DoubleUpEndWin { get; set; }
        public int FreeGameWin { get; set; }
        public int RegularFreeGameWin { get; set; }
        public int WinOnBonus { get; set; }

        public int[] PotentialBets { get; set; }
        /// <summary>
        /// PotentialDenominations, Currency and the DoubleUp and Scatter arrays are not set by the
        /// constructor and stay null until assigned.
        /// </summary>
        public int[] PotentialDenominations { get; set; }
        public string Currency { get; set; }
        public Dictionary<int, string> CurrencyPerGame { get; set; }
        public Dictionary<int, int[]> DenominationsPerGame { get; set; }
        public Dictionary<int, int[]> BetsPerGame { get; set; }
        public Dictionary<int, int[]> BetsForDenomination { get; set; }
        public int SelectedDenominationIndex { get; set; }
        public int CurrentDenomination { get; set; }

        public bool IsBonus { get; set; }
        public bool IsGratis { get; set; }
        public int GratisTurns { get; set; }
        public int PreviousGratisTurns { get; set; }
        public int FreeSpinsLeft { get; set; }

        public int[] DoubleUpCards { get; set; }
        public int[] DoubleUpCardSigns { get; set; }
        public int DoubleUpLastWin { get; set; }
        public int DoubleUpPossibleWin { get; set; }
        public int DoubleUpLimit { get; set; }
        public int DoubleUpWin { get; set; }
        public int ScatterMultiplier { get; set; }
        public int ScatterPicked { get; set; }
        public byte[] ScatterPositions { get; set; }
        public byte[] ScatterMultipliers { get; set; }
        public int LocalJackpot { get; set; }
        public List<int> PreviousJackpots { get; set; }
        public int PreviousTotalBet { get; set; }
    }
}
