/*
 * Mutable game state: identifiers, connection details, the current, previous and next GameStates,
 * the symbol id grids, per-line win results and many mode flags. It has no behaviour; the
 * constructor allocates the lists and grids and fills two line-value tables. AutoButtonUIMediator
 * reads IsQuitting, IsInError, CurrentGameState and GameId here and writes IsInAutoPlay.
 */
namespace Assets.Scripts._Models
{
    using System.Collections.Generic;
    using UnityEngine;

    using Assets.Scripts.Enums;
    using Assets.Scripts.Helpers;
    using strange.extensions.signal.impl;
    using System;

    public class GameModel
    {
        public GameModel()
        {
            WinningsPerLine = new List<int>();
            WinningsSpecialPerLine = new List<int>();
            WinningSymbolPositionsPerLine = new List<List<int>>();
            WinningSpecialSymbolPositionsPerLine = new List<List<int>>();
            WinningLines = new List<int>();
            WinningSpecialLines = new List<int>();
            AvailableGames = new List<int>();
            // Both id grids are 3 by 5, so valid indices are [0..2, 0..4]; anything outside throws
            // IndexOutOfRangeException.
            SymbolIdsMatix = new int[3, 5];
            PreBonusSymbolIdsMatix = new int[3, 5];

            Hot777Coins = new Dictionary<Hot777Coins, int>();

            // Keys 1, 5, 10, 15, 20 and 81 map to ascending option lists; apart from 81, whose
            // list is just {1}, each list ends with its own key, e.g. 15 ends in 15. A key not
            // listed throws on indexer access.
            LineValues = new Dictionary<int, int[]>()
            {
                { 1, new[] { 1 } },
                { 5, new[] { 1, 3, 5 } },
                { 10, new[] { 1, 3, 5, 7, 10 } },
                { 15, new[] { 1, 3, 5, 9, 15 } },
                { 20, new[] { 1, 3, 5, 7, 9, 10, 20 } },
                { 81, new[] { 1 } },
            };
            // Only keys 10, 15 and 20; the list for 20 is {1, 3, 5, 10, 20}, which leaves out the
            // 7 and 9 found in LineValues[20].
            LineMashineValues = new Dictionary<int, int[]>()
            {
                { 10, new[] { 1, 3, 5, 7, 10 } },
                { 15, new[] { 1, 3, 5, 9, 15 } },
                { 20, new[] { 1, 3, 5, 10, 20 } },
            };

            NumberOfJackpots = 3;
            CurrentGameState = GameStates.Initialization;
            LastKeepAliveSent = DateTime.Now;
        }
        public string CurrentBrowserInfo { get; set; }
        public GameStates PreviousGameState { get; set; }
        public GameStates CurrentGameState { get; set; }
        /// <summary>
        /// PreviousGameState and NextGameState are not set by the constructor, so they start at
        /// default(GameStates).
        /// </summary>
        public GameStates NextGameState { get; set; }
        public int GameId { get; set; }
        public int PortalId { get; set; }
        public int PlayerGroupId { get; set; }
        public Guid UserUid { get; set; }
        public string WebSocketUrl { get; set; }
        public int NumberOfLines { get; set; }
        public int NumberOfReels { get; set; }
        public int BonusMultiplier { get; set; }
        public bool BlockReelsInBonus { get; set; }
        public int JackpotPeriod { get; set; }
        public int NumberOfJackpots { get; set; }
        public int[,] SymbolIdsMatix { get; set; }
        public int[,] PreBonusSymbolIdsMatix { get; set; }
        /// <summary>
        /// Unlike the id grids, SymbolMatrix is not allocated by the constructor and is null until
        /// assigned.
        /// </summary>
        public GameObject[,] SymbolMatrix { get; set; }

        public List<List<int>> WinningSymbolPositionsPerLine { get; set; }
        public List<List<int>> WinningSpecialSymbolPositionsPerLine { get; set; }
        public List<int> WinningLines { get; set; }
        public List<int> WinningSpecialLines { get; set; }
        public List<int> WinningsPerLine { get; set; }
        public List<int> WinningsSpecialPerLine { get; set; }
        public List<int> AvailableGames { get; set; }

        public bool IsInitialized { get; set; }

        public Dictionary<int, int[]> LineValues { get; set; }
        public Dictionary<int, int[]> LineMashineValues { get; set; }

        public bool IsInAutoPlay { get; set; }
        public bool IsInDoubleUp { get; set; }
        public bool IsInBonus { get; set; }
        public bool IsFirstHandInBonus { get; set; }
        public bool IsInScatter { get; set; }
        public JackpotTypeEnum Jackpot { get; set; }
        public bool IsJackpotStarted { get; set; }
        public bool IsQuitting { get; set; }
        public bool IsInError { get; set; }
        public bool IsAborted { get; set; }
        public bool IsCashingStarted { get; set; }
        /// <summary>
        /// A public field, not a property, holding an object for lock statements; it protects only
        /// code that locks on it.
        /// </summary>
        public object AccessLock = new object();
        public bool ProposeResultSent { get; set; }
        public DateTime LastKeepAliveSent { get; set; }
        public Dictionary<Hot777Coins, int> Hot777Coins { get; set; }
        public bool ContinuePlayAfterCashout { get; set; }
        /// <summary>
        /// IsForcedStop, IsEndGameSent and WinCounterValue have internal setters, so only code in
        /// the same assembly can change them.
        /// </summary>
        public bool IsForcedStop { get; internal set; }
        public bool IsRecall { get; set; }
        public bool MaxLines { get; set; }
        public bool IsEndGameSent { get; internal set; }
        public long WinCounterValue { get; internal set; }
    }

}
