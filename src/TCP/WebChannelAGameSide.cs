/*
 * Turns game requests into framed messages on an injected ITCP transport and turns reply frames
 * back into typed events. Initialize stores the user id and subscribes to the transport's events.
 * Each Send* call encodes its arguments with Int, Long and Concat, and Send frames them with the
 * game id, the base class's SerialNumber and the user id. The constructor fills ParseMethods with
 * one parser per reply id; each parser reads fixed frame offsets and raises the matching event,
 * except Recall, which goes to the injected RecallSignal. Initialize should run after injection
 * and before the first send.
 */
using System;
using System.Text;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

namespace Assets.Scripts.TCP
{
    public class WebChannelAGameSide : BasicMessageLogic
    {
        #region - Message ids and codes -

        // Every request gets exactly one reply echoing its serial (Ack 0x01 where nobody waits, NAck 0x02 = resend).
        // Payloads are big-endian; a reply's payload starts at frame byte 21 (the offsets the handlers read).
        private const byte Register = 0x10;                // -
        private const byte ReqSelectedGames = 0x11;        // game id                       -> GameSelect
        private const byte ReqBetsAndDenominations = 0x12; // game id                       -> BetsAndDenominations
        private const byte ChangeDenomination = 0x13;      // denomination (4)              -> Ack
        private const byte GetGameMetrics = 0x14;          // -                             -> GameMetrics
        private const byte CurrentGameId = 0x15;           // game id                       -> Ack or Recall
        private const byte CanPlayF = 0x16;                // bet per line (4), lines       -> GameApprovedF, IllegalBet, NoStart
        private const byte CanPlayP = 0x17;                // total bet (4), held cards     -> PokerDeal, IllegalBet, NoStart
        private const byte ProposeResult = 0x18;           // game type code, basic bet, replay bet, win, bonus win (8 each) -> Approved
        private const byte GameEnd = 0x19;                 // -                             -> GameMetrics
        private const byte PlayDoubleUp = 0x1A;            // amount (4)                    -> DoubleUp, NoStart
        private const byte PlayRedBlack = 0x1B;            // amount (4), last played card  -> RedBlack, NoStart
        private const byte GetJackpot = 0x1C;              // jackpot type                  -> Jackpot
        private const byte GetTotalFreeGamesWin = 0x1D;    // -                             -> TotalFreeGamesWin
        private const byte PickedScatter = 0x1E;           // reel id                       -> Ack
        private const byte AutoPlay = 0x1F;                // 1 started / 0 stopped         -> Ack
        private const byte TestCombination = 0x20;         // TestCombinations value        -> Ack

        private const byte ServiceMessage = 0x40;          // service type (2 = mode), mode (0 = normal), text
        private const byte GameSelect = 0x41;              // game id
        private const byte BetsAndDenominations = 0x42;    // see StartApplicationCommand
        private const byte GameMetrics = 0x43;             // CreditStruct (41), replay bet (2), basic bet (4), free spins (1)
        private const byte GameApprovedF = 0x44;           // symbol matrix (15), then the fields StartPlayCommand reads from byte 36
        private const byte Approved = 0x45;                // CreditStruct (41), max win bank (4), percentage hint (1), jackpot value (8), jackpot type (1, 255 none)
        private const byte IllegalBet = 0x46;              // -
        private const byte NoStart = 0x47;                 // -
        private const byte DoubleUp = 0x48;                // see DoubleUpStartCommand
        private const byte RedBlack = 0x49;                // see RedBlackStartCommand
        private const byte Jackpot = 0x4A;                 // type (1), value (8), news text
        private const byte PokerDeal = 0x4B;               // 5 x (number, sign), 5 holds, win (4), win type, credit (8), holding allowed
        private const byte TotalFreeGamesWin = 0x4C;       // win (4)
        private const byte Recall = 0x4D;                  // see RecallCommand
        private const byte Terminate = 0x4E;               // -

        /// <summary>
        /// Game-type codes written as the first payload byte of ProposeResult.
        /// </summary>
        private const byte ReelSpinCode = 1, GratisSpinCode = 2, PokerCode = 3, DoubleUpCode = 4; // ProposeResult game types

        #endregion

        #region - Types -

        public delegate void ServiceMessageReceived(string message, byte[] data);

        public delegate void MessageReceived(byte[] data);

        /// <summary>
        /// money comes from ReadCredit at frame byte 21; the raw frame is passed as well so
        /// handlers can read any field the parser skips.
        /// </summary>
        public delegate void GameMetricsReceived(CreditStruct money, ushort replayBet, uint basicBet, byte numberOfFreeSpins, byte[] data);

        public delegate void GameApprovedFReceived(byte[] pictureArray, byte[] data);

        /// <summary>
        /// jackpotWin carries the single jackpot-type byte at frame byte 75, widened to int.
        /// </summary>
        public delegate void ApprovedReceived(CreditStruct money, uint maximumWinBank, PercentageHintEnum percentageHint, long jackpotValue, int jackpotWin, byte[] data);

        /// <summary>
        /// cards and cardSigns hold five values each, unpacked from byte pairs in ParsePokerDeal;
        /// holdOrWinningCards is a five-byte copy.
        /// </summary>
        public delegate void PokerDealReceived(int[] cards, int[] cardSigns, byte[] holdOrWinningCards, uint win, ulong credit, byte winType, byte holdingAllowed);

        public delegate void TotalFreeGamesWinReceived(uint win);

        #endregion

        #region - Events -

        public event ServiceMessageReceived OnServiceMessageReceived;
        public event MessageReceived OnGameSelectReceived;
        public event MessageReceived OnPotentialBetsAndDenominationReceived;
        public event GameMetricsReceived OnGameMetricsReceived;
        public event GameApprovedFReceived OnGameApprovedFReceived;
        public event ApprovedReceived OnApprovedReceived;
        public event MessageReceived OnIllegalBet;
        public event MessageReceived OnNoStart;
        public event MessageReceived OnDoubleUpReceived;
        public event MessageReceived OnRedBlackReceived;
        public event MessageReceived OnJackpotReceived;
        public event PokerDealReceived OnPokerDealReceived;
        public event TotalFreeGamesWinReceived OnTotalFreeGamesWinReceived;
        /// <summary>
        /// Re-raised from the transport's own timer events, so timer owners can subscribe here
        /// instead of to Tcp.
        /// </summary>
        public event TCPBasic.ResetConnectTimer OnResetConnectTimer;
        public event TCPBasic.ResetResendTimer OnResetResendTimer;
        /// <summary>
        /// Raised with no arguments when a Terminate frame arrives; its payload is not read.
        /// </summary>
        public event EmptyDelegate OnErrorTerminate;

        #endregion

        #region - Constructors -

        /// <summary>
        /// Parsers are stored by reply id, so each id has one parser and a repeat assignment would
        /// replace it. Every parser receives the whole frame, not just its payload.
        /// </summary>
        public WebChannelAGameSide()
        {
            // The text starts after the service type and mode bytes and stops one byte short of
            // the frame end, so a 30-byte frame decodes bytes 23 to 28. Math.Max turns the count
            // -1 of a 23-byte frame into an empty string.
            ParseMethods[ServiceMessage] = data => Raise(OnServiceMessageReceived, h => h(Encoding.UTF8.GetString(data, 23, Math.Max(0, data.Length - 24)), data));
            ParseMethods[GameSelect] = data => Raise(OnGameSelectReceived, h => h(data));
            ParseMethods[BetsAndDenominations] = data => Raise(OnPotentialBetsAndDenominationReceived, h => h(data));
            // CreditStruct fills bytes 21 to 61, so the replay bet is read at 62 to 63, the basic
            // bet at 64 to 67 and the free-spin count at 68.
            ParseMethods[GameMetrics] = data => Raise(OnGameMetricsReceived, h => h(ReadCredit(data, 21),
                DataConverters.ArrayToUInt16(data, 62), DataConverters.ArrayToUInt32(data, 64), data[68], data));
            // Copies the 15 symbol bytes 21 to 35 into a new array; handlers also get the raw
            // frame for the fields from byte 36.
            ParseMethods[GameApprovedF] = data => Raise(OnGameApprovedFReceived, h => h(DataConverters.ArraySubRange(data, 21, 15), data));
            // After the 41-byte credit at 21, the maximum win bank sits at 62 to 65, the hint at
            // 66, the jackpot value at 67 to 74 and the jackpot type at 75. The hint byte is cast
            // without a range check.
            ParseMethods[Approved] = data => Raise(OnApprovedReceived, h => h(ReadCredit(data, 21), DataConverters.ArrayToUInt32(data, 62),
                (PercentageHintEnum)data[66], DataConverters.ArrayToInt64(data, 67), data[75], data));
            ParseMethods[IllegalBet] = data => Raise(OnIllegalBet, h => h(data));
            ParseMethods[NoStart] = data => Raise(OnNoStart, h => h(data));
            ParseMethods[DoubleUp] = data => Raise(OnDoubleUpReceived, h => h(data));
            ParseMethods[RedBlack] = data => Raise(OnRedBlackReceived, h => h(data));
            ParseMethods[Jackpot] = data => Raise(OnJackpotReceived, h => h(data));
            // Poker deals need a loop to unpack card pairs, so they use a named method rather than
            // a lambda.
            ParseMethods[PokerDeal] = ParsePokerDeal;
            ParseMethods[TotalFreeGamesWin] = data => Raise(OnTotalFreeGamesWinReceived, h => h(DataConverters.ArrayToUInt32(data, 21)));
            // Recall frames skip the event model and dispatch straight to RecallSignal, so the
            // signal must be injected before any frame arrives.
            ParseMethods[Recall] = data => RecallSignal.Dispatch(data);
            ParseMethods[Terminate] = data => Raise(OnErrorTerminate, h => h());
        }

        #endregion

        #region - Attributes -

        /// <summary>
        /// Set only by Initialize and written into every outgoing frame's description.
        /// </summary>
        private Guid _userGuid;

        /// <summary>
        /// Game id of the latest send, updated in Send. SendRegister and SendTestCombination reuse
        /// it because they take no game id, and it is 0 before the first send.
        /// </summary>
        private byte _gameId;

        #endregion

        #region - Properties -

        [Inject]
        public ITCP Tcp { get; set; }

        [Inject]
        public RecallSignal RecallSignal { get; set; }

        #endregion

        #region - Connection -

        /// <summary>
        /// Each handler is removed before it is added, so calling Initialize again leaves one
        /// subscription per event instead of stacking duplicates.
        /// </summary>
        public void Initialize(Guid userUid, int portalId, int playerGroupId)
        {
            _userGuid = userUid;
            Tcp.Initialize(userUid, portalId, playerGroupId);

            Tcp.OnDataReceived -= DataReceived;
            Tcp.OnDataReceived += DataReceived;
            Tcp.OnDisconnect -= RiseOnDisconnect;
            Tcp.OnDisconnect += RiseOnDisconnect;
            Tcp.OnFatalError -= RiseOnFatalError;
            Tcp.OnFatalError += RiseOnFatalError;
            Tcp.OnConnected -= Connected;
            Tcp.OnConnected += Connected;
            Tcp.OnResetConnectTimer -= ResetConnectTimer;
            Tcp.OnResetConnectTimer += ResetConnectTimer;
            Tcp.OnResetResendTimer -= ResetResendTimer;
            Tcp.OnResetResendTimer += ResetResendTimer;
        }

        public void Connect(string url)
        {
            Tcp.Connect(url);
        }

        public void Reconnect(string url)
        {
            // The reconnect flag only reaches the transport; Connected ignores the flag it
            // receives, so first connections and reconnections raise the same event.
            Tcp.Connect(url, true);
        }

        public void Disconnect()
        {
            Tcp.Disconnect();
        }

        public void ReconnectOnElapsedTime()
        {
            Tcp.ConnectTimeOutOnElapsed();
        }

        public void SendTimeoutOnElapsed()
        {
            Tcp.SendTimeOutOnElapsed();
        }

        private void Connected(bool reconnect)
        {
            RiseOnConnected();
        }

        private void ResetConnectTimer(bool enable, float time)
        {
            Raise(OnResetConnectTimer, h => h(enable, time));
        }

        private void ResetResendTimer(bool enable, float time)
        {
            Raise(OnResetResendTimer, h => h(enable, time));
        }

        #endregion

        #region - Requests -

        public void SendRegister()
        {
            Send(Register, _gameId);
        }

        public void SendReqSelectedGames(byte gameId)
        {
            // The game id goes both in the header and as the single payload byte; the
            // bets-and-denominations and current-game requests do the same.
            Send(ReqSelectedGames, gameId, gameId);
        }

        public void SendReqPotentialBetsAndDenominationsForGame(byte gameId)
        {
            Send(ReqBetsAndDenominations, gameId, gameId);
        }

        public void SendChangeDenomination(int denomination, byte gameId)
        {
            Send(ChangeDenomination, gameId, Int(denomination));
        }

        public void SendGetGameMetrics(byte gameId)
        {
            Send(GetGameMetrics, gameId);
        }

        public void SendCurrentGameId(byte gameId)
        {
            Send(CurrentGameId, gameId, gameId);
        }

        public void SendCanPlayF(int bet, byte lines, byte gameId)
        {
            // The payload is five bytes: four for the bet per line, then the line count, e.g. a
            // bet of 20 on 10 lines.
            Send(CanPlayF, gameId, Concat(Int(bet), new[] { lines }));
        }

        public void SendCanPlayP(int totalBet, byte[] holds, byte gameId)
        {
            // Holds are appended unchanged after the four bet bytes, so the payload is 4 +
            // holds.Length bytes; a null holds array throws inside Concat.
            Send(CanPlayP, gameId, Concat(Int(totalBet), holds));
        }

        public void SendProposeResult(GameType gameType, PlayStruct play, byte gameId)
        {
            // Any GameType other than ReelSpin, GratisSpin and Poker is sent as DoubleUpCode.
            var code = gameType == GameType.ReelSpin ? ReelSpinCode : gameType == GameType.GratisSpin ? GratisSpinCode : gameType == GameType.Poker ? PokerCode : DoubleUpCode;
            // The payload is 33 bytes: the code, then basic bet, replay bet, win and bonus win as
            // eight bytes each.
            Send(ProposeResult, gameId, Concat(new[] { code }, Long(play.BasicBet), Long(play.ReplayBet), Long(play.Win), Long(play.BonusWin)));
        }

        public void SendGameEnd(byte gameId)
        {
            Send(GameEnd, gameId);
        }

        public void SendPlayDoubleUp(byte gameId, int amount)
        {
            Send(PlayDoubleUp, gameId, Int(amount));
        }

        public void SendPlayRedBlack(byte gameId, int amount, int lastPlayedCard)
        {
            // The card is cast to one byte, keeping only its low 8 bits, so 256 would be sent as
            // 0; jackpotType in SendGetJackpot is truncated the same way.
            Send(PlayRedBlack, gameId, Concat(Int(amount), new[] { (byte)lastPlayedCard }));
        }

        public void SendGetJackpot(int jackpotType, byte gameId)
        {
            Send(GetJackpot, gameId, (byte)jackpotType);
        }

        public void SendGetTotalFreeGamesWin(byte gameId)
        {
            Send(GetTotalFreeGamesWin, gameId);
        }

        public void SendPickedScatter(byte gameId, byte reelId)
        {
            Send(PickedScatter, gameId, reelId);
        }

        public void SendAutoPlay(byte gameId, bool isStarted)
        {
            Send(AutoPlay, gameId, (byte)(isStarted ? 1 : 0));
        }

        public void SendTestCombination(TestCombinations combination)
        {
            // Takes no game id and sends with the one stored by the latest send.
            Send(TestCombination, _gameId, (byte)combination);
        }

        #endregion

        #region - Clear events -

        /// <summary>
        /// Assigning null inside the class drops every subscriber of the event at once, not just
        /// one handler; each Clear method below does this for one event.
        /// </summary>
        public void ClearServiceMessageEvents()
        {
            OnServiceMessageReceived = null;
        }

        public void ClearGameSelectEvents()
        {
            OnGameSelectReceived = null;
        }

        public void ClearPotentialBetsAndDenominationEvents()
        {
            OnPotentialBetsAndDenominationReceived = null;
        }

        public void ClearGameMetricsEvents()
        {
            OnGameMetricsReceived = null;
        }

        public void ClearGameApprovedFReceivedEvents()
        {
            OnGameApprovedFReceived = null;
        }

        public void ClearApprovedReceivedEvents()
        {
            OnApprovedReceived = null;
        }

        public void ClearOnIllegalBetEvents()
        {
            OnIllegalBet = null;
        }

        public void ClearOnNoStartEvents()
        {
            OnNoStart = null;
        }

        public void ClearDoubleUpEvents()
        {
            OnDoubleUpReceived = null;
        }

        public void ClearRedBlackEvents()
        {
            OnRedBlackReceived = null;
        }

        public void ClearJackpotEvents()
        {
            OnJackpotReceived = null;
        }

        public void ClearPokerDealEvents()
        {
            OnPokerDealReceived = null;
        }

        public void ClearTotalFreeGamesWinEvents()
        {
            OnTotalFreeGamesWinReceived = null;
        }

        #endregion

        #region - Methods -

        /// <summary>
        /// Card numbers sit at odd bytes 21 to 29 and signs at even bytes 22 to 30. Then come holds
        /// at 31 to 35, win at 36 to 39, win type at 40, credit at 41 to 48 and holding-allowed at
        /// 49.
        /// </summary>
        private void ParsePokerDeal(byte[] data)
        {
            var cards = new int[5];
            var signs = new int[5];
            for (var i = 0; i < 5; i++)
            {
                cards[i] = data[21 + 2 * i];
                signs[i] = data[22 + 2 * i];
            }
            // Win type is passed after credit, though it precedes credit in the frame, to match
            // the delegate's parameter order.
            Raise(OnPokerDealReceived, h => h(cards, signs, DataConverters.ArraySubRange(data, 31, 5), DataConverters.ArrayToUInt32(data, 36),
                DataConverters.ArrayToUInt64(data, 41), data[40], data[49]));
        }

        /// <summary>
        /// Reads fields spanning 41 bytes from at: two 8-byte values at +0 and +8, one byte at +16,
        /// then three 8-byte values at +17, +25 and +33, ending at +41.
        /// </summary>
        private static CreditStruct ReadCredit(byte[] data, int at)
        {
            return new CreditStruct(DataConverters.ArrayToInt64(data, at), DataConverters.ArrayToInt64(data, at + 8), data[at + 16],
                DataConverters.ArrayToInt64(data, at + 17), DataConverters.ArrayToInt64(data, at + 25), DataConverters.ArrayToInt64(data, at + 33));
        }

        /// <summary>
        /// The handler is passed as a parameter, so the null check and the call use the same
        /// reference even if subscribers change in between. With no subscribers nothing happens.
        /// </summary>
        private static void Raise<T>(T handler, Action<T> call) where T : class
        {
            if (handler != null) call(handler);
        }

        /// <summary>
        /// With no payload arguments, params supplies an empty array, so FrameMessage receives an
        /// empty payload.
        /// </summary>
        private void Send(byte messageId, byte gameId, params byte[] payload)
        {
            _gameId = gameId;
            Tcp.SendData(Tcp.FrameMessage(messageId, new TCPBasic.MessageDescriptionData(gameId, SerialNumber, _userGuid), payload));
        }

        /// <summary>
        /// Casting to uint keeps the bit pattern, so negative values go out in two's-complement
        /// form: -1 becomes 0xFFFFFFFF.
        /// </summary>
        private static byte[] Int(int value)
        {
            var bytes = new byte[4];
            DataConverters.UInt32ToBytes(ref bytes, (uint)value, 0);
            return bytes;
        }

        /// <summary>
        /// Works like Int with eight bytes, so -1 becomes all bits set; ProposeResult writes its
        /// play amounts this way.
        /// </summary>
        private static byte[] Long(long value)
        {
            var bytes = new byte[8];
            DataConverters.UInt64ToBytes(ref bytes, (ulong)value, 0);
            return bytes;
        }

        /// <summary>
        /// Grows the result once per part and appends it, e.g. parts of 4 and 1 bytes give 5 bytes
        /// with the first part at 0 to 3. No parts give an empty array.
        /// </summary>
        private static byte[] Concat(params byte[][] parts)
        {
            var result = new byte[0];
            foreach (var part in parts)
            {
                var start = result.Length;
                Array.Resize(ref result, start + part.Length);
                Array.Copy(part, 0, result, start, part.Length);
            }
            return result;
        }

        #endregion
    }
}
