/*
 * Runs one reel-game spin as a retained command. Execute sends a can-play request and hooks the
 * channel's game-approved, illegal-bet and no-start events. The game-approved handler decodes the
 * spin's byte payload into line, scatter and free-spin values on CreditAndWinModel and GameModel,
 * hooks the approved event, then proposes the result back over the channel. The approved handler
 * picks the next game state and either dispatches ApprovedSignal and releases the command, or
 * sends game end and leaves the release to the metrics handler. _specialLines carries a flag from
 * the first handler to the second.
 */
namespace Assets.Scripts._Controllers.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using strange.extensions.command.impl;
    using UnityEngine;

    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts.Enums;
    using Assets.Scripts.Helpers;
    using Assets.Scripts.TCP;
    using Assets.Scripts.Utilities;
    using Assets.Scripts._Models;
    using Slot_Assets.Scripts.TCP;

    using GameModel = Assets.Scripts._Models.GameModel;

    public class StartPlayCommand : Command
    {
        /// <summary>
        /// Set while decoding winning lines once a special-line marker that is not the last record
        /// has been seen; OnApprovedReceived reads it to choose between regular, in-bonus and
        /// before-spread win states.
        /// </summary>
        bool _specialLines;



        public StartPlayCommand()
        {
        }

        #region Signals

        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }

        #endregion


        #region Other injected

        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }


        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public ApprovedSignal ApprovedSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public CreditUpdatedSignal CreditUpdatedSignal { get; set; }

        [Inject]
        public FreeSpinsUpdatedSignal FreeSpinsUpdatedSignal { get; set; }

        [Inject]
        public StopWheelsSignal StopWheelsSignal { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public GetGameMetricsSignal GetGameMetricsSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public WildWestModel WildWestModel { get; set; }

        [Inject]
        public AlpinistModel AlpinistModel { get; set; }

        [Inject]
        public UpdateBetCounterSignal UpdateBetCounterSignal { get; set; }

        [Inject]
        public UpdateWinCounterSignal UpdateWinCounterSignal { get; set; }

        [Inject]
        public APIParser APIParser { get; set; }

        #endregion

        public override void Execute()
        {
            try
            {
                // While double-up is active the spin is ignored and the command is never retained,
                // so no Release is owed on this path.
                if (GameModel.IsInDoubleUp )
                {
                    return;
                }


                // Keeps the command alive after Execute returns; the spin ends with Release in an
                // event handler or in the catch below.
                Retain();

                // Clears per-spin flags: IsAborted is tested by OnGameApprovedFReceived and by the
                // propose step, and ProposeResultSent is set again when approval arrives.
                GameModel.ProposeResultSent = false;
                GameModel.Jackpot = JackpotTypeEnum.None;
                GameModel.IsAborted = false;


                // Line count and game id go through invariant text into byte.Parse, so a value
                // above 255 throws here and lands in the catch, which logs and releases.
                Channel.SendCanPlayF(CreditAndWinModel.Bet,
                    byte.Parse(CreditAndWinModel.Line.ToString(CultureInfo.InvariantCulture)),
                    byte.Parse(GameModel.GameId.ToString(CultureInfo.InvariantCulture)));


                
                   ChangeGameStateSignal.Dispatch(GameStates.PlayingRegularGame);
            



                // Each Clear before += drops handlers left by an earlier command instance, so only
                // this instance reacts to the replies.
                Channel.ClearGameApprovedFReceivedEvents();
                Channel.OnGameApprovedFReceived += OnGameApprovedFReceived;

                Channel.ClearOnIllegalBetEvents();
                Channel.OnIllegalBet += OnIllegalBet;

                Channel.ClearOnNoStartEvents();
                Channel.OnNoStart += OnNoStart;


                ResetKeepAliveTimerSignal.Dispatch();

            }
            catch (Exception ex)
            {
                // Release undoes the Retain above, so a failed start does not leave the command
                // waiting for replies.
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
                Release();
            }

        }


        /// <summary>
        /// Reads the spin result at fixed offsets in data: 36..39 scatter win, 40 bonus flag, 41
        /// free-game count, 42 gratis flag, 43..51 scatter positions and multipliers, 75
        /// winning-line count, then one 8-byte record per line from 76.
        /// </summary>
        void OnGameApprovedFReceived(byte[] pictureArray, byte[] data)
        {
            try
            {
          
                // An aborted spin is dropped before any model is changed.
                if (GameModel.IsAborted)
                {
                    return;
                }


                // The six win lists are rebuilt from scratch, so this spin's lines never mix with
                // the previous spin's.
                GameModel.WinningLines.Clear();
                GameModel.WinningSpecialLines.Clear();
                GameModel.WinningSymbolPositionsPerLine.Clear();
                GameModel.WinningSpecialSymbolPositionsPerLine.Clear();
                GameModel.WinningsPerLine.Clear();
                GameModel.WinningsSpecialPerLine.Clear();



                bool isBonus = BitConverter.ToBoolean(data, 40);
                CreditAndWinModel.IsBonus = isBonus;

                byte amountOfFreeGames = data[41];

                // PreviousGratisTurns keeps the last spin's count before this spin's count
                // replaces it.
                CreditAndWinModel.PreviousGratisTurns = CreditAndWinModel.GratisTurns;
                CreditAndWinModel.GratisTurns = amountOfFreeGames;

                bool isGratis = BitConverter.ToBoolean(data, 42);

                CreditAndWinModel.IsGratis = isGratis;


                if (isBonus)
                {
                    // In a bonus, the free spins left are set to the server's count rather than
                    // counted down locally.
                    CreditAndWinModel.FreeSpinsLeft = CreditAndWinModel.GratisTurns;
                }

                // IsInBonus still holds the last spin's value here because it is recomputed
                // further down, so the free-spin signal fires only on the spin that enters the
                // bonus.
                if (isBonus && !GameModel.IsInBonus)
                {
                    FreeSpinsUpdatedSignal.Dispatch(CreditAndWinModel.GratisTurns);
                }



                CreditAndWinModel.ScatterWin = TCPHelper.InvertBytesForInt(data, 36, 4);
                if (GameModel.GameId == GameIds.Tripple7Hot)
                {
                    // For Tripple7Hot the latest scatter win is stored per bet and line pair,
                    // replacing any earlier value for the same pair.
                    if (GameModel.Hot777Coins.ContainsKey(new Hot777Coins(CreditAndWinModel.Bet, CreditAndWinModel.Line)))
                    {
                        GameModel.Hot777Coins[new Hot777Coins(CreditAndWinModel.Bet, CreditAndWinModel.Line)] = CreditAndWinModel.ScatterWin;
                    }
                    else
                    {
                        GameModel.Hot777Coins.Add(new Hot777Coins(CreditAndWinModel.Bet, CreditAndWinModel.Line), CreditAndWinModel.ScatterWin);
                    }
                }

                // A scatter counts as new only when it is positive and differs from
                // PreviousScatterWin; for games whose PreviousScatterWin is reset to 0 after each
                // approval, any positive scatter is new.
                GameModel.IsInScatter = CreditAndWinModel.ScatterWin > 0 && CreditAndWinModel.ScatterWin != CreditAndWinModel.PreviousScatterWin;
                // For game ids 8, 9, 10, 12 and 23 the scatter win is left out of SumWin; for the
                // others it is added onto whatever SumWin already holds.
                if (GameModel.GameId != 12 && GameModel.GameId != 23 &&
                    GameModel.GameId != 10 && GameModel.GameId != 9 &&
                    GameModel.GameId != 8)
                {
                    CreditAndWinModel.SumWin += CreditAndWinModel.ScatterWin;
                }

                // Example: a scatter of 200 on a total bet of 20 gives 10; in a gratis spin with
                // BonusMultiplier 2 it then becomes 5.
                CreditAndWinModel.ScatterMultiplier = CreditAndWinModel.ScatterWin / CreditAndWinModel.TotalBet;
                if (isGratis)
                {
                    CreditAndWinModel.ScatterMultiplier = CreditAndWinModel.ScatterMultiplier / GameModel.BonusMultiplier;
                }

                // Five position bytes from 43..47 and four multiplier bytes from 48..51 are copied
                // as they are.
                CreditAndWinModel.ScatterPositions =
                    new byte[] { data[43], data[44], data[45], data[46], data[47] };

                CreditAndWinModel.ScatterMultipliers =
                    new byte[] { data[48], data[49], data[50], data[51] };



                int amountOfWiningLines = int.Parse(data[75].ToString(CultureInfo.InvariantCulture));
                // Reset per spin so the special-line state starts off and SpecialSumWin counts
                // only this spin's special records.
                _specialLines = false;
                CreditAndWinModel.SpecialSumWin = 0;
                for (int i = 0; i < amountOfWiningLines; i++)
                {
                    byte lsByteFit = 0;
                    byte msByteFit = 0;
                    byte[] winByteArray = new byte[4];
                    for (int j = 0; j < 4; j++)
                    {
                        // Bytes data[80+8i] down to data[77+8i] are copied in reverse, so on a
                        // little-endian host ToInt32 reads the 4-byte win as big-endian; for i = 1
                        // the bytes come from 88, 87, 86 and 85.
                        winByteArray[j] = data[80 + (8* i) - j];
                    }

                    // Every record's win goes into RegularWin and SumWin, special records
                    // included, before the record is sorted into a list.
                    CreditAndWinModel.RegularWin += BitConverter.ToInt32(winByteArray, 0);
                    CreditAndWinModel.SumWin += BitConverter.ToInt32(winByteArray, 0);

                    var symbolPositions = new List<int>();

                    // The first position is the msByteFit part of byte 81+8i, taken without the
                    // check for 15 applied below.
                    TCPHelper.GetLowerAndHigherBytePortion(data[81 + (8* i)], ref lsByteFit, ref msByteFit);
                    symbolPositions.Add(msByteFit);


                    // Bytes 82+8i and 83+8i give up to two more positions each; a part equal to 15
                    // means no symbol and is skipped.
                    for (int j = 82 + (8*i); j < 84 + (8*i); j++)
                    {
                        TCPHelper.GetLowerAndHigherBytePortion(data[j], ref lsByteFit, ref msByteFit);


                        if (lsByteFit != 15)
                        {
                            symbolPositions.Add(lsByteFit);
                        }

                        if (msByteFit != 15)
                        {
                            symbolPositions.Add(msByteFit);
                        }

                    }


                    // size is the count of real positions before padding; the special-line rules
                    // below test it.
                    int size = symbolPositions.Count;

                    // Padding with -1 gives every line five entries; for example, positions 2 and
                    // 1 become [2, 1, -1, -1, -1].
                    for (int j = size; j < 5; j++)
                    {
                        symbolPositions.Add(-1);
                    }


                    int lineNumber = int.Parse(data[76 + (8 * i)].ToString(CultureInfo.InvariantCulture)) + 1;




                    // A raw line byte of 254 during a gratis spin marks a special line.
                    bool isSpecialLine = int.Parse(data[76 + (8* i)].ToString(CultureInfo.InvariantCulture)) == 255 - 1 && isGratis;



                    // A marker that is not the last record switches _specialLines on, and later
                    // records go to the special lists; the marker itself is kept as a regular line
                    // only when it has more than one position.
                    if (isSpecialLine && i<amountOfWiningLines-1)
                    {
                        _specialLines = true;
                        if (size > 1)
                        {
                            GameModel.WinningsPerLine.Add(BitConverter.ToInt32(winByteArray, 0));
                            GameModel.WinningLines.Add(lineNumber);
                            GameModel.WinningSymbolPositionsPerLine.Add(symbolPositions);

                        }

                    }
                    else if (!_specialLines)
                    {
                        // Reaching here with a marker means it is the last record; with a single
                        // position it is dropped, otherwise it is kept as a regular line.
                        if (isSpecialLine && size == 1)
                        {
                            continue;
                        }
                        GameModel.WinningsPerLine.Add(BitConverter.ToInt32(winByteArray, 0));
                        GameModel.WinningLines.Add(lineNumber);
                        GameModel.WinningSymbolPositionsPerLine.Add(symbolPositions);

                    }
                    else if (_specialLines)
                    {
                        // After the switch, every record adds to SpecialSumWin and to the special
                        // lists, whatever its line byte.
                        CreditAndWinModel.SpecialSumWin += BitConverter.ToInt32(winByteArray, 0);
                        GameModel.WinningsSpecialPerLine.Add(BitConverter.ToInt32(winByteArray, 0));
                        GameModel.WinningSpecialLines.Add(lineNumber);
                        GameModel.WinningSpecialSymbolPositionsPerLine.Add(symbolPositions);
                    }
                }




                Debug.Log("Wining lines " + GameModel.WinningLines.Count + " winning special lines " + GameModel.WinningSpecialLines.Count);

                // Gratis spins add this spin's totals onto the running free-game totals.
                if (isGratis)
                {
                    CreditAndWinModel.FreeGameWin += CreditAndWinModel.SumWin;
                    CreditAndWinModel.RegularFreeGameWin += CreditAndWinModel.RegularWin;

                }





                // The symbol matrix comes from the separate picture array, while the credit and
                // the game-specific values come from the same data buffer.
                APIParser.ParseSymbolMatrix(pictureArray);

                APIParser.ParseCredit(data);


                // Recomputed after decoding: a spin stays in bonus when more than one gratis turn
                // is left or the bonus flag is set, so 1 turn with no bonus flag leaves it.
                GameModel.IsInBonus = (CreditAndWinModel.GratisTurns > 1 || CreditAndWinModel.IsBonus);


                // The approved handler is hooked before the result is proposed, so the reply to
                // SendProposeResult has a listener.
                Channel.ClearApprovedReceivedEvents();
                Channel.OnApprovedReceived += OnApprovedReceived;

                APIParser.ParseWildWestFreeGames(data);

                APIParser.ParseAlpinistBernardWinings(data);


                var gameType = (isGratis) ? GameType.GratisSpin : GameType.ReelSpin;

                // IsAborted is tested again while holding GameModel.AccessLock, so the test and
                // the send happen under the same lock.
                lock (GameModel.AccessLock)
                {
                    if (!GameModel.IsAborted)
                    {

                        // The stake is Bet × Line; with a bet of 5 on 10 lines, 50 is proposed
                        // together with SumWin as the win.
                        Channel.SendProposeResult(gameType,
                                               new PlayStruct(CreditAndWinModel.Bet * CreditAndWinModel.Line, 0L, CreditAndWinModel.SumWin, 0L),
                                               Convert.ToByte(GameModel.GameId));

                        // The bet counter moves only for a paid reel spin, not for a gratis one.
                        if (gameType == GameType.ReelSpin)
                            UpdateBetCounterSignal.Dispatch(CreditAndWinModel.TotalBet);
                    }
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }


        /// <summary>
        /// Picks NextGameState from the decoded spin. The checks run in order and each match
        /// overwrites the last, so the final matching block wins. For example, the last gratis turn
        /// with line wins, no scatter and no special lines first gets ShowWinInBonus and then
        /// BonusFinishedWithWin.
        /// </summary>
        void OnApprovedReceived(CreditStruct money, uint maximumWinBank, PercentageHintEnum percentageHint, long jackpotValue, int jackpotWin, byte[] data)
        {
            try
            {

                Debug.Log("OnApprovedReceived ");
                long correctedWin = money.TotalGameWin;

                GameModel.ProposeResultSent = true;

                CreditAndWinModel.LocalJackpot = (int)jackpotValue;
                GameModel.Jackpot = (JackpotTypeEnum)jackpotWin;

                // On a jackpot, both the shown credit and the win counter include it: with
                // CurrentCredit 1000, a win of 100 and a jackpot of 500, ShownCredit is 1500 and
                // WinCounterValue is 600.
                if (jackpotWin != (int)JackpotTypeEnum.None)
                {
                    CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit;
                    CreditAndWinModel.ShownCredit += jackpotValue;
                    correctedWin += jackpotValue;
                }

                GameModel.WinCounterValue = correctedWin;

                //"regular win"
                if (GameModel.WinningLines.Count > 0)
                {
                    // Line wins with no new scatter and no bonus flag show as a regular win.
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                        if (!CreditAndWinModel.IsBonus)
                        {
                            GameModel.NextGameState = GameStates.ShowRegularWin;
                        }
                    }
                }
                // A new scatter outside gratis gives ShowWinWithScatter without the bonus flag;
                // with it, the next block stores ScatterWin as SpreadSymbolId and uses
                // ShowWinWithScatterAndBonus.
                if (CreditAndWinModel.ScatterWin > 0 && CreditAndWinModel.ScatterWin != CreditAndWinModel.PreviousScatterWin && !CreditAndWinModel.IsGratis && !CreditAndWinModel.IsBonus)
                {
                    GameModel.NextGameState = GameStates.ShowWinWithScatter;
                }
                if (CreditAndWinModel.ScatterWin > 0 && CreditAndWinModel.ScatterWin != CreditAndWinModel.PreviousScatterWin && !CreditAndWinModel.IsGratis && CreditAndWinModel.IsBonus  )
                {
                    CreditAndWinModel.SpreadSymbolId = CreditAndWinModel.ScatterWin;
                    Debug.Log("++++++++++++SpreadSymbolId = " + CreditAndWinModel.SpreadSymbolId);
                    GameModel.NextGameState = GameStates.ShowWinWithScatterAndBonus;
                }
                //"regular win  in bonus"
                if (CreditAndWinModel.IsGratis && GameModel.WinningLines.Count > 0)
                {
                    // In gratis, line wins without a new scatter show as ShowWinInBonus only when
                    // no special switch happened; with special lines the next block picks
                    // ShowWinBeforeSpread.
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                        if (!_specialLines)
                        {
                            GameModel.NextGameState = GameStates.ShowWinInBonus;
                        }
                    }
                }
                if (CreditAndWinModel.IsGratis && GameModel.WinningSpecialLines.Count > 0)
                {
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                        if (_specialLines)
                        {
                            GameModel.NextGameState = GameStates.ShowWinBeforeSpread;
                        }
                    }
                }


                //"scatter win in bonus"
                if (CreditAndWinModel.IsGratis && !CreditAndWinModel.IsBonus && CreditAndWinModel.GratisTurns > 1 && CreditAndWinModel.ScatterWin > 0 && CreditAndWinModel.ScatterWin != CreditAndWinModel.PreviousScatterWin && GameModel.GameId != 9 && GameModel.GameId != 12 && GameModel.GameId != 23)
                {
                    // Game ids 9, 12 and 23 skip both gratis scatter states; GratisTurns above 1
                    // means more gratis spins follow, while exactly 1 marks the last one, where
                    // the scatter need not be new.
                    GameModel.NextGameState = GameStates.ShowWinWithScatterInBonus;
                }

                //"non final scatter"
                if (CreditAndWinModel.IsGratis && !CreditAndWinModel.IsBonus && CreditAndWinModel.GratisTurns == 1 && CreditAndWinModel.ScatterWin > 0 && GameModel.GameId != 9 && GameModel.GameId != 12 && GameModel.GameId != 23)
                {
                    GameModel.NextGameState = GameStates.BonusFinishedWithScatterWin;
                }

                //"bonus"
                if (CreditAndWinModel.IsBonus && !CreditAndWinModel.IsGratis)
                {
                    // A bonus outside gratis with no new scatter shows ShowBonus without line wins
                    // and ShowWinWithBonus with them.
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                        if (GameModel.WinningLines.Count <= 0)
                        {
                            GameModel.NextGameState = GameStates.ShowBonus;
                        }
                    }
                }

                //"bonus along with regular win"
                if (CreditAndWinModel.IsBonus && !CreditAndWinModel.IsGratis)
                {
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                        if (GameModel.WinningLines.Count > 0)
                        {
                            GameModel.NextGameState = GameStates.ShowWinWithBonus;
                        }
                    }
                }



                //"regular win  and bonus in bonus"
                if (CreditAndWinModel.IsBonus && CreditAndWinModel.IsGratis)
                {
                    // Bonus inside gratis without special lines: ShowBonusInBonus, upgraded to
                    // ShowWinWithBonusInBonus when there are line wins, and to the all-in-one
                    // state below when the scatter is new.
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                        if (!_specialLines)
                        {
                            GameModel.NextGameState = GameStates.ShowBonusInBonus;
                        }
                    }
                }

                if (CreditAndWinModel.IsBonus && CreditAndWinModel.IsGratis)
                {
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                        if (GameModel.WinningLines.Count > 0 && !_specialLines)
                        {
                            GameModel.NextGameState = GameStates.ShowWinWithBonusInBonus;
                        }
                    }
                }

                //"all"
                if (CreditAndWinModel.IsBonus && CreditAndWinModel.IsGratis &&
                    CreditAndWinModel.ScatterWin > 0 && CreditAndWinModel.ScatterWin != CreditAndWinModel.PreviousScatterWin)
                {
                    GameModel.NextGameState = GameStates.ShowWinWithScatterAndBonusInBonus;
                }


                //"final win - bonus/gratis ends with win"
                if (CreditAndWinModel.GratisTurns == 1 &&
                     GameModel.WinningLines.Count <= 0 && GameModel.WinningSpecialLines.Count <=0 &&
                     !CreditAndWinModel.IsBonus)
                {
                    // On the last gratis turn, no line or special wins and no new scatter end the
                    // bonus without a win state.
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                        GameModel.NextGameState = GameStates.BonusFinished;
                    }
                }


                if (CreditAndWinModel.GratisTurns == 1 &&
                     GameModel.WinningLines.Count > 0 &&
                     !CreditAndWinModel.IsBonus)
                {
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                        if (!_specialLines)
                        {
                            GameModel.NextGameState = GameStates.BonusFinishedWithWin;
                        }
                    }
                }


                if (!CreditAndWinModel.IsBonus && CreditAndWinModel.IsGratis &&
                    CreditAndWinModel.SumWin == 0)
                {
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                        // A gratis spin with no win and more turns left sends game end here, but
                        // gameEnded stays false, so ApprovedSignal and Release still run below.
                        if (CreditAndWinModel.GratisTurns > 1)
                        {
                            GameModel.NextGameState = GameStates.CanPlay;
                            Channel.SendGameEnd(Convert.ToByte(GameModel.GameId));
                            Debug.Log("Send game End 1");

                        }
                    }
                }

                // For Alpinist, gratis turns 3 to 5 use ShowWinBeforeSpread, overriding every
                // earlier choice.
                if (CreditAndWinModel.IsGratis && GameModel.GameId == GameIds.Alpinist
                    && CreditAndWinModel.GratisTurns > 2 && CreditAndWinModel.GratisTurns < 6)
                {
                    GameModel.NextGameState = GameStates.ShowWinBeforeSpread;
                }



                Channel.ClearGameMetricsEvents();

                bool gameEnded = false;

                // A paid spin with no win and no new scatter ends the game now: if the first
                // BetsPerGame entry for this game is 20 and the credit is 15, the state is
                // CanPlayWithCreditInsufficientForTotalBet.
                if (!CreditAndWinModel.IsBonus && !CreditAndWinModel.IsGratis &&
                    CreditAndWinModel.SumWin == 0)
                {
                    if ((CreditAndWinModel.ScatterWin == 0) ||
                        (CreditAndWinModel.ScatterWin == CreditAndWinModel.PreviousScatterWin))
                    {
                       
                        GameModel.NextGameState = CreditAndWinModel.BetsPerGame[GameModel.GameId][0] > CreditAndWinModel.CurrentCredit ?
                                                   GameStates.CanPlayWithCreditInsufficientForTotalBet :
                                                   GameStates.CanPlay;

                        Channel.SendGameEnd(Convert.ToByte(GameModel.GameId));
                        Debug.Log("Send game End 2");

                        // gameEnded leaves ApprovedSignal and Release to
                        // OnGameMetricsReceivedAfterNoWin.
                        gameEnded = true;
                    }
                }


                if (!gameEnded)
                {
                    ApprovedSignal.Dispatch(GameModel.IsForcedStop);



                    Release();
                }


                // PreviousScatterWin keeps this spin's scatter only for game ids 9, 10, 12 and 23;
                // the others reset it to 0, so their next positive scatter always counts as new.
                CreditAndWinModel.PreviousScatterWin = CreditAndWinModel.ScatterWin;

                if (GameModel.GameId != 10 && GameModel.GameId != 9 && GameModel.GameId != 12 && GameModel.GameId != 23)
                {
                    CreditAndWinModel.PreviousScatterWin = 0;
                }


                // On the no-win path, this handler is what dispatches ApprovedSignal and releases
                // the command.
                Channel.OnGameMetricsReceived += OnGameMetricsReceivedAfterNoWin;

            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }


        /// <summary>
        /// Finishes a spin that ended without a win: the metrics credit meter becomes the shown
        /// credit, the regular line lists are emptied, and then Approved is dispatched and the
        /// command released.
        /// </summary>
        void OnGameMetricsReceivedAfterNoWin(CreditStruct money, ushort replayBet, uint basicBet, byte numberOfFreeSpins, byte[] data)
        {
            try
            {
                CreditAndWinModel.ShownCredit = money.CreditMeter;

                GameModel.WinningLines.Clear();
                GameModel.WinningSymbolPositionsPerLine.Clear();


                ApprovedSignal.Dispatch(GameModel.IsForcedStop);
                Release();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }

        }



        /// <summary>
        /// Release runs after HandleIllegal, whose own catch keeps a throwing signal from skipping
        /// it.
        /// </summary>
        void OnIllegalBet(byte[] data)
        {
            Debug.Log("OnIllegalBet : " + data);
            HandleIllegal();
            Release();
        }

        void OnNoStart(byte[] data)
        {
            HandleIllegal();
            Release();
        }

        /// <summary>
        /// Returns the game to a playable idle state: clears double-up, stops the wheels and auto
        /// play, sets CanPlay, re-sends the total bet and asks for fresh metrics.
        /// </summary>
        void HandleIllegal()
        {
            try
            {

                Debug.LogError("Illegal bet");
                GameModel.IsInDoubleUp = false;
                StopWheelsSignal.Dispatch();
                StopAutoPlaySignal.Dispatch();
                ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                GetGameMetricsSignal.Dispatch();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
