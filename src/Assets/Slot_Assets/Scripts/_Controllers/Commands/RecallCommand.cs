/*
 * Rebuilds a game's on-screen state from a recall message that arrives as a byte array. Execute
 * reads fixed offsets of the injected Data into fields. Several offsets are read twice, once with
 * a slot meaning and once with a red-black meaning. The values are copied into CreditAndWinModel
 * and RedBlackModel through FillCreditAndWinModel and FillRedBlackModel. Execute then branches on
 * the game type and the gameEnd byte and dispatches signals that restore bet, line, win, credit,
 * free-spin and game-state values. Every path runs inside one try block, so any exception is
 * logged and leaves GameModel.IsInitialized unset.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Slot_Assets.Scripts.TCP;
using strange.extensions.command.impl;
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.Slot_Assets.Scripts._Controllers.Commands
{
    /// <summary>
    /// A strange command: the injector fills every property marked Inject, including the raw
    /// message in Data, before Execute is called.
    /// </summary>
    public class RecallCommand : Command
    {
        #region Fields

        /// <summary>
        /// Number of earlier red-black cards carried in the message. Each card takes a number byte
        /// and a sign byte, so the history fills bytes 40 to 45.
        /// </summary>
        private const int cardHistoryCount = 3;

        /// <summary>
        /// Fields below are filled by Execute from Data. FillCreditAndWinModel, FillRedBlackModel
        /// and SetAndStartScatter read them, so calling those helpers before parsing would copy
        /// only default values.
        /// </summary>
        private int totalBet;
        private int currentGameType;
        private int recallResponsee;
        private int messageType;
        /// <summary>
        /// Read from bytes 52 to 55. These are the same bytes that possibleWin is read from below,
        /// so which reading matters depends on the branch that runs.
        /// </summary>
        private int scatterWin;
        private int lastWinInBonusOrGamble;
        /// <summary>
        /// Read from byte 91, and only for slot game types. It stays 0 for poker and player
        /// shuffle.
        /// </summary>
        private int numberOfWinLines;
        private int line;
        private int gratisTurns;
        /// <summary>
        /// Read from byte 36. FillCreditAndWinModel resets it to 0 for several game ids before the
        /// switch runs. FillRedBlackModel reuses it as the player's card number.
        /// </summary>
        private int scatterPicked;
        private int scatterRecallPicked;
        private int denomination;

        /// <summary>
        /// Bytes 56 and 58 read with BitConverter.ToBoolean, so any nonzero byte is true. For poker
        /// and player shuffle these are never read and stay false.
        /// </summary>
        private bool isBonus;
        private bool isGratis;

        /// <summary>
        /// Five positions from byte 59 and four multipliers from byte 64, read only for slot game
        /// types. For other types they stay null and are handed to CreditAndWinModel as they are.
        /// </summary>
        private byte[] scatterPositions;
        private byte[] scatterMultipliers;
        /// <summary>
        /// Each holds a 15-byte symbol block. Which of the two is filled depends on the game id and
        /// the recall flags checked in Execute.
        /// </summary>
        private byte[] previousSymbols;
        private byte[] preBonusSymbols;
        /// <summary>
        /// Five bytes taken eight bytes before the end of the message. FillCreditAndWinModel uses
        /// them only for the BuffaloDynamic bonus cases.
        /// </summary>
        private byte[] scatterRecallPositions;
        private byte[] cardHistoyNumbers;
        private byte[] cardHistoySigns;

        /// <summary>
        /// Byte 31 of the message. It is compared with GameEndState for slot and shuffle types and
        /// with PokerGameEndState for poker.
        /// </summary>
        private byte gameEnd;
        /// <summary>
        /// The second-to-last byte of the message, so its position moves with the message length.
        /// </summary>
        private byte numberOfFreeSpins;

        // red black
        private int playerCardSign;
        /// <summary>
        /// The card fields come from bytes 37 to 39. For slot game types these bytes are also the
        /// start of the symbol block copied at offset 37.
        /// </summary>
        private int lastPickedCardNumber;
        private int lastPickedCardSign;
        /// <summary>
        /// lastWin, possibleWin and limit are four-byte integers starting at 46, 50 and 54. The
        /// attempt count is the single byte at 58.
        /// </summary>
        private int lastWin;
        private int possibleWin;
        private int limit;
        private int gambleAttemptsLeft;
        
        #endregion
        #region Injects

        [Inject]
        public UpdateSymbolMatrixSignal UpdateSymbolMatrixSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public APIParser APIParser { get; set; }

        /// <summary>
        /// The raw recall message. Every offset in Execute indexes into it, and ParseWin and
        /// FillPokerSignal receive the whole array.
        /// </summary>
        [Inject]
        public byte[] Data { get; set; }

        [Inject]
        public FadeInSignal FadeInSignal { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public CreditUpdatedSignal CreditUpdatedSignal { get; set; }

        [Inject]
        public ChangeStateToShowWinSignal ChangeStateToShowWinSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public PrepareBonusSignal PrepareBonusSignal { get; set; }

        [Inject]
        public ContinueBonusSignal ContinueBonusSignal { get; set; }

        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        [Inject]
        public LineUpdatedSignal LineUpdatedSignal { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public PrepareBonusWithWinSignal PrepareBonusWithWinSignal { get; set; }

        [Inject]
        public PrepareBonusWithoutGameEndSignal PrepareBonusWithoutGameEndSignal { get; set; }

        [Inject]
        public FreeSpinsUpdatedSignal FreeSpinsUpdatedSignal { get; set; }

        [Inject]
        public GetTotalFreeGamesWinSignal GetTotalFreeGamesWinSignal { get; set; }

        [Inject]
        public SetUpScatterSignal SetUpScatterSignal { get; set; }
        
        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }

        [Inject]
        public SendPickedScatterSignal SendPickedScatterSignal { get; set; }

        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }

        [Inject]
        public RedBlackModel RedBlackModel { get; set; }

        [Inject]
        public PrepareBonusExitSignal PrepareBonusExitSignal { get; set; }

        [Inject]
        public ChangeMozaicSignal ChangeMozaicSignal { get; set; }

        [Inject]
        public WebChannelAGameSide WebChannelAGameSide { get; set; }

        [Inject]
        public RedBlackContinueSignal RedBlackContinueSignal { get; set; }

        [Inject]
        public RedBlackStartSignal RedBlackStartSignal { get; set; }

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public BetUpdatedSignal BetUpdatedSignal { get; set; }

        [Inject]
        public FillPokerSignal FillPokerSignal { get; set; }

        [Inject]
        public PokerModel PokerModel { get; set; }

        #endregion

        /// <summary>
        /// Works in three phases: decode the header and both layouts, fill the symbol matrix and
        /// credit model, then pick a branch by game type and gameEnd. A message too short for any
        /// fixed offset throws IndexOutOfRangeException on that read, and the catch logs it. Slot
        /// types need at least 92 bytes because byte 91 is read.
        /// </summary>
        public override void Execute()
        {
            try
            {
                // Buttons are disabled before anything is restored. Nothing in this command
                // dispatches true again.
                ButtonEnableSignal.Dispatch(false);

                Debug.Log("RecallGameParser");
                // Builds a log string in the form "[0]v0, [1]v1, …" covering every byte of the
                // message.
                var data = string.Empty;

                for (var i = 0; i < Data.Length; i++)
                {
                    data += "[" + i + "]" + Data[i] + ", ";
                }

                Debug.Log("recall message = " + data);

                // Header layout: the response sits at byte 1, the message type at 2 and the game
                // type at 21. totalBet spans bytes 22 to 25, the line value is byte 26, the last
                // bonus-or-gamble win spans 27 to 30, and gameEnd is byte 31.
                recallResponsee = Data[1];
                messageType = Data[2];
                currentGameType = Data[21];
                totalBet = TCPHelper.InvertBytesForInt(Data, 22, 4);
                line = Data[26];
                lastWinInBonusOrGamble = TCPHelper.InvertBytesForInt(Data, 27, 4);
                gameEnd = Data[31];
                denomination = Data[35];
                scatterPicked = Data[36];

                playerCardSign = Data[37];
                lastPickedCardNumber = Data[38];
                lastPickedCardSign = Data[39];

                // New three-element arrays replace the model's history on every recall, so cards
                // from an earlier state are not kept.
                RedBlackModel.CardHistoyNumbers = new int[cardHistoryCount];
                RedBlackModel.CardHistoySigns = new int[cardHistoryCount];

                for (var i = 0; i < cardHistoryCount; i++)
                {
                    // Number and sign bytes alternate. i=0 reads bytes 40 and 41, i=1 reads 42 and
                    // 43, and i=2 reads 44 and 45. The string round trip yields the plain byte
                    // value, 0 to 255.
                    RedBlackModel.CardHistoyNumbers[i] = int.Parse(Data[40 + 2 * i].ToString(CultureInfo.InvariantCulture));
                    RedBlackModel.CardHistoySigns[i] = int.Parse(Data[41 + 2 * i].ToString(CultureInfo.InvariantCulture));
                }

                lastWin = TCPHelper.InvertBytesForInt(Data, 46, 4);
                possibleWin = TCPHelper.InvertBytesForInt(Data, 50, 4);
                limit = TCPHelper.InvertBytesForInt(Data, 54, 4);
                gambleAttemptsLeft = Data[58];

                // Both matrices start as new 15-byte arrays. The one not copied into below is
                // still passed to APIParser as it was created.
                previousSymbols = new byte[15];
                preBonusSymbols = new byte[15];

                // Player shuffle keeps its symbols at offset 59, after the red-black block. Poker
                // has no symbol matrix, so neither array is filled for it.
                if (currentGameType == (int)CurrentGameType.PlayerShuffle)
                {
                    Array.Copy(Data, 59, previousSymbols, 0, 15);
                }
                else if (currentGameType != (int)CurrentGameType.Poker)
                {
                    // For BuffaloDynamic, the block at 37 is treated as the pre-bonus matrix when
                    // all of these hold: a bonus-type recall, gameEnd 0, second-to-last byte 0,
                    // byte 56 zero, byte 58 nonzero, and GameModel not already in bonus. In that
                    // case previousSymbols is left unfilled. Every other slot recall copies the
                    // block into previousSymbols.
                    if ((GameModel.GameId == (int)GameId.BuffaloDynamic && currentGameType == (int)CurrentGameType.Bonus) && gameEnd == 0 && Data[Data.Length - 2] == 0 && !BitConverter.ToBoolean(Data, 56) && BitConverter.ToBoolean(Data, 58) && !GameModel.IsInBonus)
                    {
                        Array.Copy(Data, 37, preBonusSymbols, 0, 15);
                    }
                    else
                    {
                        Array.Copy(Data, 37, previousSymbols, 0, 15);
                    }
                }

                // Slot-only values. They overlap the red-black offsets: scatterWin shares bytes
                // 52–55 with possibleWin, isBonus reads byte 56 inside limit, and isGratis reads
                // byte 58, the gambleAttemptsLeft byte.
                if (currentGameType != (int)CurrentGameType.Poker && currentGameType != (int)CurrentGameType.PlayerShuffle)
                {
                    numberOfWinLines = Data[91];
                    scatterWin = TCPHelper.InvertBytesForInt(Data, 52, 4);
                    isBonus = BitConverter.ToBoolean(Data, 56);
                    gratisTurns = Data[57];
                    // Taken from the end of the message rather than a fixed offset. For example, a
                    // 100-byte message gives byte 98.
                    numberOfFreeSpins = Data[Data.Length - 2];
                    isGratis = BitConverter.ToBoolean(Data, 58);

                    scatterPositions = new byte[5];
                    Array.Copy(Data, 59, scatterPositions, 0, 5);
                    scatterMultipliers = new byte[4];
                    Array.Copy(Data, 64, scatterMultipliers, 0, 4);

                    scatterRecallPositions = new byte[5];
                    // Copies bytes Length-8 through Length-4. With a 100-byte message that is
                    // bytes 92 to 96.
                    Array.Copy(Data, Data.Length - 8, scatterRecallPositions, 0, 5);
                }

                // GameObject.Find returns null when no active object has that name, so the destroy
                // only runs when a loader is present.
                var loader = GameObject.Find("Loader");

                if (loader != null)
                {
                    GameObject.Destroy(loader);
                }

                Debug.Log("<color=white>RECALL params</color> \n " +
                 "\n <b>currentGameType</b> " + currentGameType +
                 " \n <b>gameEnd</b> " + gameEnd +
                 " \n <b>numberOfWinLines</b> " + numberOfWinLines +
                 " \n <b>lastWinInBonusOrGamble</b> " + lastWinInBonusOrGamble +
                 " \n <b>scatterWin</b> " + scatterWin +
                 " \n <b>isBonus</b> " + isBonus +
                 " \n <b>numberOfFreeSpins</b> " + numberOfFreeSpins +
                 " \n <b>isGratis</b> " + isGratis +
                 " \n <b>line</b> " + line +
                 " \n <b>gratisTurns</b> " + gratisTurns +
                 " \n <b>totalBet</b> " + totalBet +
                 " \n <b>scatterPicked</b> " + scatterPicked +
                 "\n \n");

                Debug.Log("<color=red>RED BLACK params</color> \n " +
                  "\n <b>playerCardSign</b> " + playerCardSign +
                  " \n <b>lastPickedCardNumber</b> " + lastPickedCardNumber +
                  " \n <b>lastPickedCardSign</b> " + lastPickedCardSign +
                  " \n <b>lastWin</b> " + lastWin +
                  " \n <b>possibleWin</b> " + possibleWin +
                  " \n <b>limit</b> " + limit +
                  " \n <b>gambleAttemptsLeft</b> " + gambleAttemptsLeft +
                  "\n \n");

                // This must run before the switch. FillCreditAndWinModel sets
                // CreditAndWinModel.Line, which every TotalBet / Line division below uses. It also
                // resets scatterPicked for some game ids, which changes which scatter branch is
                // taken later. Poker skips this step, and its branch never divides by Line.
                if (currentGameType != (int)CurrentGameType.Poker)
                {
                    APIParser.ParsePreBonusSymbolMatrix(preBonusSymbols);
                    APIParser.ParseSymbolMatrix(previousSymbols);

                    // Listeners are notified only after both matrices have been parsed.
                    UpdateSymbolMatrixSignal.Dispatch();

                    FillCreditAndWinModel();
                }

                // Game types without a case, plus FreeSpins and CashOnReelsBonus, dispatch nothing
                // here. Execute still goes on to mark GameModel initialized.
                switch (currentGameType)
                {
                    // regular
                    case (int)CurrentGameType.Regular:
                        if (gameEnd == (byte)GameEndState.AfterGable)
                        {
                            FadeInSignal.Dispatch();
                            CreditAndWinModel.TotalBet = totalBet;
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                            CreditAndWinModel.FreeSpinsLeft = gratisTurns;
                            CreditAndWinModel.GratisTurns = gratisTurns;

                            BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                            TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);

                            // First chain: an unpicked scatter win outside a bonus starts the
                            // scatter presentation. An already picked scatter resends the pick and
                            // returns to CanPlay. Anything else only restores line and win.
                            if (scatterWin > 0 && scatterPicked == 0 && !isBonus)
                            {
                                Debug.Log("<color=yellow>Recall state: </color>scatter win, scatterPicked = 0");
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                SetAndStartScatter(GameStates.ShowWinWithScatter);
                            }
                            else if (scatterPicked > 0)
                            {
                                Debug.Log("<color=yellow>Recall state: </color>Scatter win");
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                SendPickedScatterSignal.Dispatch(Convert.ToByte(GameModel.GameId));
                                ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                            WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                            }
                            else
                            {
                                Debug.Log("<color=yellow>Recall state: </color>Real spin");
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);

                                // This condition reduces to !isBonus. Bonus recalls therefore
                                // leave the game state to the bonus block that follows.
                                if ((!isBonus && isGratis) || (!isBonus && !isGratis))
                                {
                                    ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                                }

                                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                            }

                            // This block is independent of the chain above. A non-gratis bonus
                            // recall passes through one of the chain's branches first and then
                            // through one of these.
                            if (isBonus && !isGratis)
                            {
                                // BuffaloBonzanza is excluded from the scatter start here. For it,
                                // an unpicked scatter falls through to the first-free-spin branch.
                                if (scatterWin > 0 && scatterPicked == 0 && GameModel.GameId != (int)GameId.BuffaloBonzanza)
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>SetAndStartScatter");
                                    LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                    SetAndStartScatter(GameStates.ShowWinWithScatterAndBonus);
                                }
                                else if (scatterPicked > 0)
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>Scatter picked");
                                    CreditAndWinModel.SumWin += scatterWin;
                                    ChangeStateToShowWinSignal.Dispatch();
                                    LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                    WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                                }
                                else
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>First free Spin");
                                    // First free spin of a triggered bonus: line wins are parsed
                                    // and bet and free-spin counts restored, then the bonus entry
                                    // is chosen by game id.
                                    APIParser.ParseWin(Data, numberOfWinLines);
                                    CreditAndWinModel.TotalBet = totalBet;
                                    CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                                    LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                    CreditAndWinModel.FreeSpinsLeft = gratisTurns;
                                    CreditAndWinModel.GratisTurns = gratisTurns;

                                    // CashOnReelsDynamic ends the game and continues the bonus
                                    // directly. MoneyTrain clears both bonus flags and prepares
                                    // the bonus without a game end. Other games announce the
                                    // free-spin count and prepare the bonus.
                                    if (GameModel.GameId == (int)GameId.CashOnReelsDynamic)
                                    {
                                        EndGameSignal.Dispatch();
                                        ContinueBonusSignal.Dispatch(GameStates.CanPlay);
                                    }
                                    else if (GameModel.GameId == (int)GameId.MoneyTrain)
                                    {
                                        GameModel.IsInBonus = false;
                                        CreditAndWinModel.IsBonus = false;
                                        WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                                        PrepareBonusWithoutGameEndSignal.Dispatch();
                                    }
                                    else
                                    {
                                        FreeSpinsUpdatedSignal.Dispatch(CreditAndWinModel.GratisTurns);
                                        PrepareBonusSignal.Dispatch();
                                    }
                                    // The win is shown as 0 first. For MoneyTrainDynamic and
                                    // CashOnReelsDynamic a second dispatch follows with the stored
                                    // bonus-or-gamble win, so theirs is the final win update.
                                    WinUpdatedSignal.Dispatch(0);

                                    if (GameModel.GameId == (int)GameId.MoneyTrainDynamic || GameModel.GameId == (int)GameId.CashOnReelsDynamic)
                                    {
                                        WinUpdatedSignal.Dispatch(lastWinInBonusOrGamble);
                                    }
                                }
                            }
                        }
                        else if (gameEnd == (byte)GameEndState.RedBlack)
                        {
                            // Regular spin recalled during red-black. FillRedBlackModel reads the
                            // parsed fields, not the model flags, so clearing the flags first does
                            // not change what it copies.
                            Debug.Log("<color=yellow>Recall state: </color>(gameEnd == 4)");
                            FadeInSignal.Dispatch();

                            CreditAndWinModel.IsBonus = false;
                            CreditAndWinModel.IsGratis = false;
                            GameModel.IsInBonus = false;

                            FillRedBlackModel();

                            APIParser.ParseWin(Data, numberOfWinLines);
                            // For a red-black gameEnd, FillRedBlackModel leaves RecallWin alone,
                            // so the value set here is the one RedBlackStartSignal sees.
                            RedBlackModel.RecallWin = 1;

                            RedBlackStartSignal.Dispatch(true);

                            // The current win is taken out of both CurrentCredit and ShownCredit
                            // before the credit signal. For example, credit 1000 and SumWin 40
                            // both become 960.
                            CreditAndWinModel.CurrentCredit -= CreditAndWinModel.SumWin;
                            CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit;

                            CreditUpdatedSignal.Dispatch(CreditAndWinModel.CurrentCredit);
                            CreditAndWinModel.TotalBet = totalBet;
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                            BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                            WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                            TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                            LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                        }
                        else if (numberOfWinLines == 0)
                        {
                            // No line wins in a regular recall that ended neither after a gamble
                            // nor in red-black. The bet is restored first, then the branch is
                            // chosen by bonus state and scatter state.
                            CreditAndWinModel.TotalBet = totalBet;
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                            BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                            TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                          
                            // A triggered bonus that is not free spins. Line is dispatched once
                            // here for all three sub-branches.
                            if (isBonus && !isGratis)
                            {
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);

                                // An unpicked scatter win moves to show-win, restores bet and win,
                                // then starts the scatter in the scatter-and-bonus state.
                                if (scatterWin > 0 && scatterPicked == 0)
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>ShowWinWithScatterAndBonus");
                                    ChangeStateToShowWinSignal.Dispatch();
                                    CreditAndWinModel.TotalBet = totalBet;
                                    CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                                    BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                                    WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                                    TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                                    SetAndStartScatter(GameStates.ShowWinWithScatterAndBonus);
                                }
                                else if (scatterPicked > 0)
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>Scatter picked");
                                    // The scatter win is added to whatever SumWin
                                    // FillCreditAndWinModel and ParseWin left, not assigned over
                                    // it.
                                    CreditAndWinModel.SumWin += scatterWin;
                                    ChangeStateToShowWinSignal.Dispatch();
                             BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                                    WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                                }
                                else
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>ShowBonus");
                                    // The state changes to ShowBonus before the win lines are
                                    // parsed and the free-spin count is dispatched.
                                    ChangeGameStateSignal.Dispatch(GameStates.ShowBonus);
                                    APIParser.ParseWin(Data, numberOfWinLines);
                                    CreditAndWinModel.TotalBet = totalBet;
                                    CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                                    BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);

                                    CreditAndWinModel.FreeSpinsLeft = gratisTurns;
                                    CreditAndWinModel.GratisTurns = gratisTurns;
                                    FreeSpinsUpdatedSignal.Dispatch(CreditAndWinModel.GratisTurns);
                                    PrepareBonusSignal.Dispatch();
                                }
                            }
                            else if (scatterWin > 0 && scatterPicked == 0)
                            {
                                // With no line wins, the scatter win replaces SumWin before the
                                // show-win signals run.
                                Debug.Log("<color=yellow>Recall state: </color>ShowWinWithScatter");
                                CreditAndWinModel.SumWin = scatterWin;
                                ChangeStateToShowWinSignal.Dispatch();
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                                SetAndStartScatter(GameStates.ShowWinWithScatter);
                            }
                            else if (scatterPicked > 0)
                            {
                                Debug.Log("<color=yellow>Recall state: </color>Scatter picked");
                                CreditAndWinModel.SumWin = scatterWin;
                                ChangeStateToShowWinSignal.Dispatch();
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                            }
                            else
                            {
                                // Nothing is pending, so the game is ended and returned to CanPlay
                                // with the fade restored.
                                Debug.Log("<color=yellow>Recall state: </color>Free spins, can play");
                                EndGameSignal.Dispatch();
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                FadeInSignal.Dispatch();
                                ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                            }
                        }
                        else if (isBonus && !isGratis)
                        {
                            // A non-gratis bonus triggered on a spin that also had line wins.
                            // BuffaloBonzanza again skips the scatter start.
                            if (scatterWin > 0 && scatterPicked == 0 && GameModel.GameId != (int)GameId.BuffaloBonzanza)
                            {
                                Debug.Log("<color=yellow>Recall state: </color>ShowWinWithScatterAndBonus");
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                SetAndStartScatter(GameStates.ShowWinWithScatterAndBonus);
                            }
                            else if (scatterPicked > 0)
                            {
                                Debug.Log("<color=yellow>Recall state: </color>Scatter picked");
                                CreditAndWinModel.SumWin += scatterWin;
                                ChangeStateToShowWinSignal.Dispatch();
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                            }
                            else
                            {
                                // Line wins are parsed and the bonus is prepared with the win
                                // shown.
                                Debug.Log("<color=yellow>Recall state: </color>PrepareBonusWithWinSignal");
                                APIParser.ParseWin(Data, numberOfWinLines);
                                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                                CreditAndWinModel.FreeSpinsLeft = gratisTurns;
                                CreditAndWinModel.GratisTurns = gratisTurns;
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                CreditAndWinModel.TotalBet = totalBet;
                                CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                                TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                                // The credit signal carries CurrentCredit plus SumWin without
                                // storing the sum. For example, 1000 and 40 dispatch 1040 while
                                // the model keeps 1000.
                                CreditUpdatedSignal.Dispatch(CreditAndWinModel.CurrentCredit + CreditAndWinModel.SumWin);
                                BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);

                                if (GameModel.GameId == (int)GameId.CashOnReelsDynamic)
                                {
                                    EndGameSignal.Dispatch();
                                    ContinueBonusSignal.Dispatch(GameStates.CanPlay);
                                }
                                else if (GameModel.GameId == (int)GameId.MoneyTrain)
                                {
                                    GameModel.IsInBonus = false;
                                    CreditAndWinModel.IsBonus = false;
                                    PrepareBonusWithoutGameEndSignal.Dispatch();
                                }
                                else
                                {
                                    FreeSpinsUpdatedSignal.Dispatch(CreditAndWinModel.GratisTurns);
                                    PrepareBonusWithWinSignal.Dispatch();
                                }
                            }
                        }
                        else if (scatterWin > 0 && scatterPicked == 0)
                        {
                            // An unpicked scatter with line wins present. SetAndStartScatter
                            // parses the lines itself because numberOfWinLines is above 0.
                            Debug.Log("<color=yellow>Recall state: </color>ShowWinWithScatter");
                            CreditAndWinModel.TotalBet = totalBet;
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                            BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                            LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                            TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                            SetAndStartScatter(GameStates.ShowWinWithScatter);
                        }
                        else if (scatterPicked > 0)
                        {
                            // The scatter was already picked. Line wins are parsed and the scatter
                            // win is added on top before the totals are dispatched.
                            Debug.Log("<color=yellow>Recall state: </color>Scatter picked");
                            APIParser.ParseWin(Data, numberOfWinLines);
                            CreditAndWinModel.SumWin += scatterWin;
                            ChangeStateToShowWinSignal.Dispatch();
                            LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                            WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                            CreditAndWinModel.TotalBet = totalBet;
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                            TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                            BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                        }
                        else
                        {
                            // Ordinary spin with line wins: the line and win values are restored
                            // and the show-win state is entered.
                            Debug.Log("<color=yellow>Recall state: </color>Real spin with win");
                            APIParser.ParseWin(Data, numberOfWinLines);
                            CreditAndWinModel.TotalBet = totalBet;
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                            BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                            LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                            TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                            ChangeStateToShowWinSignal.Dispatch();
                            WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);

                            FadeInSignal.Dispatch();
                        }

                        break;

                    // bonus
                    case (int)CurrentGameType.Bonus:
                        // Bonus recall mid-bonus. The condition reduces to isBonus || isGratis,
                        // and when both are false nothing happens in this branch.
                        if (gameEnd == (byte)GameEndState.Continue)
                        {
                            if (isBonus || (!isBonus && isGratis))
                            {
                                CleanupSignal.Dispatch();

                                APIParser.ParseWin(Data, numberOfWinLines);
                                CreditAndWinModel.TotalBet = totalBet;
                                CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                                BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);

                                // FreeSpinsLeft comes from the second-to-last byte, while
                                // GratisTurns comes from byte 57.
                                CreditAndWinModel.FreeSpinsLeft = numberOfFreeSpins;
                                CreditAndWinModel.GratisTurns = gratisTurns;

                                // FreeSpinsLeft was just set to numberOfFreeSpins, so the
                                // dispatched value equals numberOfFreeSpins either way. For
                                // example, 0 gives 0 and 5 gives 5.
                                FreeSpinsUpdatedSignal.Dispatch(numberOfFreeSpins != 0 ? CreditAndWinModel.FreeSpinsLeft : 0);
                                CreditAndWinModel.PreviousScatterWin = scatterWin;
                                FadeInSignal.Dispatch();
                                
                                if (scatterWin > 0 && scatterPicked == 0 && GameModel.GameId != (int)GameId.BuffaloBonzanza  )
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>ScatterWin and scatterPicked == 0");
                                    // The state depends on whether free spins remain. ParseWin
                                    // then runs a second time for this message.
                                    ContinueBonusSignal.Dispatch(numberOfFreeSpins > 0 ? GameStates.ShowWinWithScatterAndBonus : GameStates.ShowWinWithScatter);
                                    APIParser.ParseWin(Data, numberOfWinLines);
                                }
                                else if (isGratis && numberOfFreeSpins == 0 && lastWinInBonusOrGamble > 0)
                                {
                                    // All free spins are used and a bonus win remains. SumWin
                                    // decides between finished-with-win and plain finished.
                                    Debug.Log("<color=yellow>Recall state: </color>Free spin, numberOfFreeSpins == 0");
                                    CreditAndWinModel.TotalBet = totalBet;
                                    CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                                    BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                                    LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                    TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                                    WinUpdatedSignal.Dispatch(lastWinInBonusOrGamble);

                                    if (CreditAndWinModel.SumWin > 0)
                                    {
                                        EndGameSignal.Dispatch();
                                        ContinueBonusSignal.Dispatch(GameStates.BonusFinishedWithWin);
                                    }
                                    else
                                    {
                                        EndGameSignal.Dispatch();
                                        ContinueBonusSignal.Dispatch(GameStates.BonusFinished);
                                    }
                                }
                                else if (isGratis && numberOfFreeSpins == 0 && lastWinInBonusOrGamble == 0)
                                {
                                    // No spins left and no win, so the bonus is only marked
                                    // finished.
                                    ContinueBonusSignal.Dispatch(GameStates.BonusFinished);
                                }
                                else
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>Free spin, midle");

                                    // For BuffaloBonzanza the displayed win excludes the scatter
                                    // part. FreeGameWin holds lastWinInBonusOrGamble, so 300 with
                                    // a scatter of 50 shows 250.
                                    if (GameModel.GameId == (int)GameId.BuffaloBonzanza)
                                    {
                                        Debug.Log("<color=yellow>Recall state: </color>Midle");
                                        WinUpdatedSignal.Dispatch(CreditAndWinModel.FreeGameWin - scatterWin);
                                    }
                                    else
                                    {
                                        WinUpdatedSignal.Dispatch(CreditAndWinModel.FreeGameWin);
                                    }
                                    
                                    // Mid-bonus recall: the bonus continues in CanPlay, and here
                                    // the game end follows the continue signal.
                                    ContinueBonusSignal.Dispatch(GameStates.CanPlay);
                                    EndGameSignal.Dispatch();
                                }
                            }
                        }
                        else if (gameEnd == (byte)GameEndState.AfterGable)
                        {
                            // Bonus recalled after a gamble. The bet, line, free-spin and scatter
                            // values are restored before the branch on remaining spins.
                            APIParser.ParseWin(Data, numberOfWinLines);
                            CreditAndWinModel.TotalBet = totalBet;
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                            BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                            LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                            TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);

                            CreditAndWinModel.FreeSpinsLeft = numberOfFreeSpins;
                            CreditAndWinModel.GratisTurns = gratisTurns;
                            CreditAndWinModel.PreviousScatterWin = scatterWin;
                            FadeInSignal.Dispatch();

                            // A bonus won inside free spins, for every game except BuffaloDynamic.
                            // In this case the free-spin count is dispatched here and again just
                            // below.
                            if (isBonus && isGratis && GameModel.GameId != (int)GameId.BuffaloDynamic)
                            {
                                Debug.Log("<color=yellow>Recall state: </color>ShowBonusInBonus");
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                ChangeGameStateSignal.Dispatch(GameStates.ShowBonusInBonus);
                                FreeSpinsUpdatedSignal.Dispatch(numberOfFreeSpins != 0 ? CreditAndWinModel.FreeSpinsLeft : 0);
                            }

                            FreeSpinsUpdatedSignal.Dispatch(numberOfFreeSpins != 0 ? CreditAndWinModel.FreeSpinsLeft : 0);

                            // FreeSpinsLeft equals numberOfFreeSpins, so inside this block the
                            // state chosen below is always ShowWinWithScatterAndBonus.
                            if (CreditAndWinModel.FreeSpinsLeft > 0)
                            {
                                if (scatterWin > 0 && scatterPicked == 0)
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>ContinueBonusSignal");
                                    ContinueBonusSignal.Dispatch(numberOfFreeSpins > 0 ? GameStates.ShowWinWithScatterAndBonus : GameStates.ShowWinWithScatter);

                                    if (GameModel.GameId == (int)GameId.BuffaloBonzanza)
                                    {
                                        // BuffaloBonzanza shows the accumulated free-game win only
                                        // when it is positive during free spins, and 0 otherwise.
                                        var freeGameWin = CreditAndWinModel.FreeGameWin;

                                        if (freeGameWin > 0 && isGratis)
                                        {
                                            WinUpdatedSignal.Dispatch(freeGameWin);
                                        }
                                        else
                                        {
                                            WinUpdatedSignal.Dispatch(0);
                                        }
                                    }
                                    else
                                    {
                                        WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                                    }

                                    APIParser.ParseWin(Data, numberOfWinLines);
                                }
                                else
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>CanPlay");
                                    FadeInSignal.Dispatch();
                                    WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                                    ContinueBonusSignal.Dispatch(GameStates.CanPlay);
                                    EndGameSignal.Dispatch();
                                }
                            }
                            else
                            {
                                // No free spins remain. BuffaloDynamic recalls that left free
                                // spins outside a bonus switch the mozaic before returning to
                                // CanPlay.
                                if (GameModel.GameId == (int)GameId.BuffaloDynamic &&  numberOfFreeSpins == 0 && !isBonus && isGratis && !GameModel.IsInBonus)
                                {
                                    Debug.Log("<color=yellow>Recall state: </color>ChangeMozaicSignal");
                                    ChangeMozaicSignal.Dispatch();
                                }
                                ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                            }
                        }
                        else if (gameEnd == (byte)GameEndState.Bonus)
                        {
                            // Bonus finished. The total free-game win is requested and show-win
                            // entered. The game is ended here only when no bonus-or-gamble win
                            // remains.
                            Debug.Log("<color=yellow>Recall state: </color>Bonus finished");
                            GetTotalFreeGamesWinSignal.Dispatch();
                            FadeInSignal.Dispatch();
                            CreditAndWinModel.TotalBet = totalBet;
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                            BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                            TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                            ChangeStateToShowWinSignal.Dispatch();
                            CreditAndWinModel.FreeSpinsLeft = numberOfFreeSpins;
                            CreditAndWinModel.GratisTurns = gratisTurns;
                            LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                            FreeSpinsUpdatedSignal.Dispatch(numberOfFreeSpins != 0 ? CreditAndWinModel.FreeSpinsLeft : 0);

                            if (lastWinInBonusOrGamble == 0)
                            {
                                EndGameSignal.Dispatch();
                            }

                            if (GameModel.GameId == (int)GameId.BuffaloDynamic && numberOfFreeSpins == 0 && !isBonus && isGratis && !GameModel.IsInBonus)
                            {
                                Debug.Log("<color=yellow>Recall state: </color>ChangeMozaicSignalPyramid");
                                ChangeMozaicSignal.Dispatch();
                            }
                        }
                        //red black
                        else if (gameEnd == (byte)GameEndState.RedBlack)
                        {
                            // Red-black after a bonus. FreeGameWin, which holds
                            // lastWinInBonusOrGamble, is taken out of both credit values. For
                            // example, 1000 and 120 give 880.
                            if (GameModel.GameId == (int)GameId.BuffaloDynamic && numberOfFreeSpins == 0 && !isBonus && isGratis && !GameModel.IsInBonus)
                            {
                                ChangeMozaicSignal.Dispatch();
                            }

                            FadeInSignal.Dispatch();
                            CreditAndWinModel.TotalBet = totalBet;
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;

                            CreditAndWinModel.CurrentCredit -= CreditAndWinModel.FreeGameWin;
                            CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit;
                            CreditUpdatedSignal.Dispatch(CreditAndWinModel.CurrentCredit);

                            BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                            TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                            LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);

                            // The red-black model is filled after the credit update, so the SumWin
                            // it sets does not affect the credit dispatched above.
                            FillRedBlackModel();

                            RedBlackModel.RecallWin = 1;

                            RedBlackStartSignal.Dispatch(true);

                        }
                        break;

                    // free games
                    case (int)CurrentGameType.FreeSpins:
                        break;

                    // cash on reels bonus
                    case (int)CurrentGameType.CashOnReelsBonus:
                        break;

                    // player shuffle
                    case (int)CurrentGameType.PlayerShuffle:
                        // Player shuffle. The slot fields were never read for this type, so
                        // FillCreditAndWinModel already copied false flags and null scatter
                        // arrays.
                        CreditAndWinModel.IsBonus = false;
                        CreditAndWinModel.IsGratis = false;
                        GameModel.IsInBonus = false;

                        RedBlackModel.IsAfterRecall = true;

                        FadeInSignal.Dispatch();
                        CreditAndWinModel.TotalBet = totalBet;

                        // SlotMachineBox uses the total bet as the bet. Other shuffle games divide
                        // by Line as the slot branches do.
                        if (GameModel.GameId != (int)GameId.SlotMachineBox)
                        {
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet / CreditAndWinModel.Line;
                        }
                        else
                        {
                            CreditAndWinModel.Bet = CreditAndWinModel.TotalBet;
                        }

                        BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                        TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                        LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);

                        // When no gamble win is possible the game returns to CanPlay. Otherwise
                        // the red-black round resumes from the parsed card fields.
                        if (gameEnd == (int)GameEndState.Continue)
                        {
                            if (possibleWin == 0)
                            {
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                ChangeStateToCanPlaySignal.Dispatch();
                            }
                            else
                            {
                                FillRedBlackModel();
                                RedBlackContinueSignal.Dispatch();
                            }
                        }
                        else if (gameEnd == (int)GameEndState.AfterGable)
                        {
                            // A gamble cannot continue without a possible win or with zero
                            // attempts left. Otherwise red-black is resumed, started without the
                            // recall flag, and the regular win is shown.
                            if (possibleWin == 0 || gambleAttemptsLeft == 0)
                            {
                                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                                ChangeStateToCanPlaySignal.Dispatch();
                            }
                            else
                            {
                                FillRedBlackModel();
                                RedBlackContinueSignal.Dispatch();
                                RedBlackStartSignal.Dispatch(false);
                                ChangeGameStateSignal.Dispatch(GameStates.ShowRegularWin);
                            }
                        }
                        else if (gameEnd == (int)GameEndState.BoxEnd)
                        {
                            // BoxEnd clears all bonus flags and returns to CanPlay.
                            CreditAndWinModel.IsBonus = false;
                            CreditAndWinModel.IsGratis = false;
                            GameModel.IsInBonus = false;
                            LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                            ChangeStateToCanPlaySignal.Dispatch();
                        }

                        break;

                    case (int)CurrentGameType.Poker:
                        // Poker passes the whole message and whether gameEnd equals 1. The credit
                        // model was not filled for poker, so the bet equals the total bet and Line
                        // is not used.
                        FillPokerSignal.Dispatch(Data, gameEnd == 1);
                        CreditAndWinModel.TotalBet = totalBet;
                        CreditAndWinModel.PreviousTotalBet = CreditAndWinModel.TotalBet;
                        CreditAndWinModel.Bet = totalBet;


                        TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);

                        // Poker red-black: bonus flags are cleared and the red-black model filled,
                        // as in the slot branches.
                        if (gameEnd == (byte)PokerGameEndState.RedBlack)
                        {
                            FadeInSignal.Dispatch();
                            CreditAndWinModel.IsBonus = false;
                            CreditAndWinModel.IsGratis = false;
                            GameModel.IsInBonus = false;

                            FillRedBlackModel();

                            RedBlackModel.RecallWin = 1;

                            // This runs after FillRedBlackModel, so SumWin holds the poker model's
                            // win when RedBlackStartSignal is dispatched.
                            CreditAndWinModel.SumWin = (int)PokerModel.Win;
                            RedBlackStartSignal.Dispatch(true);
                        }

                        if (gameEnd == (byte)PokerGameEndState.TableDeletion)
                        {
                            // The total bet is taken off CurrentCredit and the new value
                            // dispatched. For example, 1000 credit and a bet of 50 give 950.
                            CreditAndWinModel.CurrentCredit -= CreditAndWinModel.TotalBet;
                            CreditUpdatedSignal.Dispatch(CreditAndWinModel.CurrentCredit);
                        }
                        break;
                }

                // Reached only when every step above completed without an exception.
                GameModel.IsInitialized = true;
            }
            catch (Exception exception)
            {
                // The exception text is logged at command level. Signals dispatched before the
                // failure are not undone.
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }

        /// <summary>
        /// Copies the parsed slot values into CreditAndWinModel, finds the line index, chooses
        /// scatter positions, and derives the scatter multiplier and bonus flag. Execute calls it
        /// for every game type except poker.
        /// </summary>
        public void FillCreditAndWinModel()
        {
            CreditAndWinModel.IsBonus = isBonus;
            CreditAndWinModel.IsGratis = isGratis;
            CreditAndWinModel.FreeGameWin = lastWinInBonusOrGamble;
            // SpreadSymbolId receives the scatter win value as it is.
            CreditAndWinModel.SpreadSymbolId = scatterWin;
            CreditAndWinModel.ScatterMultipliers = scatterMultipliers;
            CreditAndWinModel.GratisTurns = gratisTurns;
            CreditAndWinModel.Line = line;

            var lines = GameModel.LineValues[GameModel.NumberOfLines];
            var index = 0;

            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i] == line)
                {
                    index = i;
                    break;
                }
            }

            CreditAndWinModel.LineIndex = index;

            // BuffaloDynamic bonus-related recalls take the positions near the end of the message,
            // and the picked scatter is reset. The reset changes the field itself, so Execute's
            // scatterPicked > 0 branches are not taken for these recalls.
            if ((GameModel.GameId == (int)GameId.BuffaloDynamic && gameEnd == (int)GameEndState.Bonus) || 
                (GameModel.GameId == (int)GameId.BuffaloDynamic && gameEnd == (int)GameEndState.AfterGable && isGratis && !isBonus) ||
                (GameModel.GameId == (int)GameId.BuffaloDynamic && currentGameType == (int)CurrentGameType.Bonus))
            {
                 scatterPicked = 0;
                 CreditAndWinModel.ScatterPicked = scatterPicked;
                 CreditAndWinModel.ScatterPositions = scatterRecallPositions;
            }
            else if(GameModel.GameId == (int)GameId.BuffaloDynamic || GameModel.GameId == (int)GameId.MoneyTrainDynamic ||
                    GameModel.GameId == (int)GameId.CashOnReelsDynamic || GameModel.GameId == (int)GameId.BuffaloBonzanza)
            {
                // The other listed dynamic games and BuffaloBonzanza also reset scatterPicked but
                // keep the positions read at offset 59.
                scatterPicked = 0;
                CreditAndWinModel.ScatterPicked = scatterPicked;
                CreditAndWinModel.ScatterPositions = scatterPositions;
            }
            else
            {
                // Other games keep the parsed scatterPicked, and the model's ScatterPicked is not
                // assigned here.
                CreditAndWinModel.ScatterPositions = scatterPositions;
            }

            CreditAndWinModel.ScatterWin = scatterWin;
            // Integer division, so a scatter win of 500 with a total bet of 100 gives 5, and 150
            // gives 1. A total bet of 0 throws, and Execute's catch logs it.
            CreditAndWinModel.ScatterMultiplier = CreditAndWinModel.ScatterWin / totalBet;
            CreditAndWinModel.NumberOfWinLines = numberOfWinLines;
            // One remaining gratis turn alone does not count as being in a bonus. For example,
            // GratisTurns 1 gives false unless IsBonus is set.
            GameModel.IsInBonus = CreditAndWinModel.GratisTurns > 1 || CreditAndWinModel.IsBonus;
        }

        /// <summary>
        /// Copies the red-black fields into RedBlackModel, resets the round's button state, marks
        /// the game as in double-up, and sets SumWin according to gameEnd.
        /// </summary>
        public void FillRedBlackModel()
        {
            // The player's card number comes from byte 36, the scatterPicked byte, which may
            // already have been reset to 0 by FillCreditAndWinModel.
            RedBlackModel.PlayerCardNumber = scatterPicked;
            RedBlackModel.PlayerCardSign = playerCardSign;
            RedBlackModel.LastPickedCardNumber = lastPickedCardNumber;
            RedBlackModel.LastPickedCardSign = lastPickedCardSign;
            RedBlackModel.LastWin = lastWin;
            RedBlackModel.PossibleWin = possibleWin;
            RedBlackModel.Limit = limit;
            RedBlackModel.GambleAttemptsLeft = gambleAttemptsLeft;

            // Marks the round as a fresh start with no buttons clicked yet.
            RedBlackModel.RedBlackButtonsClicked = false;
            RedBlackModel.IsInitialStart = true;

            GameModel.IsInDoubleUp = true;

            if (lastWinInBonusOrGamble < possibleWin)
            {
                CreditAndWinModel.SumWin = possibleWin;
            }

            // For a red-black gameEnd, gratis recalls outside a bonus use the bonus-or-gamble win
            // and all others use the scatter win. RecallWin is left for the caller to set.
            if (gameEnd == (int)GameEndState.RedBlack)
            {
                if (!isBonus && isGratis)
                {
                    CreditAndWinModel.SumWin = lastWinInBonusOrGamble;
                }
                else
                {
                    CreditAndWinModel.SumWin = scatterWin;
                }
            }
            else
            {
                // For any other gameEnd, both SumWin and RecallWin take the last bonus-or-gamble
                // win.
                CreditAndWinModel.SumWin = lastWinInBonusOrGamble;
                RedBlackModel.RecallWin = lastWinInBonusOrGamble;
            }
        }

        /// <summary>
        /// Switches to the given state and shows and sets up the scatter. It then adds the scatter
        /// win to whatever SumWin callers have already set.
        /// </summary>
        public void SetAndStartScatter(GameStates state)
        {
            ChangeGameStateSignal.Dispatch(state);
            ShowScatterSignal.Dispatch();
            SetUpScatterSignal.Dispatch();

            CreditAndWinModel.SumWin += scatterWin;

            // Line wins are parsed only when there are any, and the win signal then carries the
            // regular win, not SumWin.
            if (numberOfWinLines > 0)
            {
                APIParser.ParseWin(Data, numberOfWinLines);
                WinUpdatedSignal.Dispatch(CreditAndWinModel.RegularWin);
            }
        }
    }
}
