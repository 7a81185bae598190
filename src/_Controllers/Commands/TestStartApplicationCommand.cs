/*
 * Drives a load test in which 50 fixed player ids each register over one shared channel
 * connection, then step through a reply chain until game metrics arrive. Execute copies settings
 * from the injected InitializationDto into GameModel, subscribes four channel handlers, connects,
 * and starts one registration thread per id. Each reply handler sends the next request: a service
 * message asks for the selected games, the game-select reply asks for bets and denominations, and
 * that reply is parsed into CreditAndWinModel before a denomination change and a metrics request
 * are sent. Each metrics reply sets credit, dispatches a game state and bumps a counter that fires
 * StartJackpotSignal from 50 on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts.Helpers;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    public class TestStartApplicationCommand : Command
    {
        private const int MaxNumberOfPlayers = 55;

        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public WebChannelAGameSide Channel { get; set; }
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public InitializationDto InitializationDto { get; set; }
        [Inject]
        public StartJackpotSignal StartJackpotSignal { get; set; }

        /// <summary>
        /// Builds a new list of the same 50 ids on every read, so each use of Count or an index
        /// allocates a fresh list; the 50 entries match the threshold checked in
        /// OnGameMetricsReceived.
        /// </summary>
        private List<Guid> _players
        {
            get
            {
                return new List<Guid>
                {
                    new Guid("488AD135-4C39-4070-88F4-D7CB095D5C45"),
                    new Guid("84DCFC1D-B0F4-41CE-B816-0A30963CEB6F"),
                    new Guid("71DFC008-F1A3-4310-9440-B9FCFE524E0D"),
                    new Guid("C00B170C-4554-4BD0-95D8-A6950F094E0B"),
                    new Guid("D3F13DE8-2BBA-4860-ACBC-252FC5E9DE72"),
                    new Guid("DF20781B-3D43-4D83-972C-0AD690A6295C"),
                    new Guid("6F959EE4-0D6D-4572-AB8E-257A0519F0CF"),
                    new Guid("41192CD5-9AC1-45C5-80BE-7EE69CC8D671"),
                    new Guid("2E5A0DC9-38DB-42EA-BF5F-FB83BA37E212"),
                    new Guid("F7316F5F-DB30-4110-AE65-C3793654A6DF"),
                    new Guid("557FB15E-1C44-4F78-914F-F58B7AFDD99E"),
                    new Guid("FD948DC5-E137-4CD7-A24B-08788BF840F7"),
                    new Guid("0D859624-D02C-42FF-BB1B-9BC1BEFD39B3"),
                    new Guid("BC7010D0-CFB3-4202-BF77-2F8B4F15183C"),
                    new Guid("EB2E80FC-DDA0-40DF-9FE9-70400072DE11"),
                    new Guid("20E237C7-F977-4938-9CC7-50A4B0B5D74E"),
                    new Guid("7F8BFBFB-6364-402C-9423-706A6ED0F061"),
                    new Guid("95944731-6372-4C01-B289-385CBC8CFADE"),
                    new Guid("632EA812-816E-49D1-AC3E-03E5E318065B"),
                    new Guid("046E8BCF-B369-4CA0-9E32-C98B29E78754"),
                    new Guid("54329FAE-CFE4-4DBA-A132-6A1239A1C44C"),
                    new Guid("D1A0C52F-1ABF-4847-9805-F9AA9768B59B"),
                    new Guid("FF2DBC9B-5E79-4684-B9B0-F55ADE278FC1"),
                    new Guid("7369AA0C-6FB2-477E-BD53-6C238119A340"),
                    new Guid("34B0B092-343A-46C2-8F7F-EDF246060860"),
                    new Guid("534FADFD-3DB4-4659-BC3C-98C41C96F9F6"),
                    new Guid("14B359AC-7A3E-41A5-812D-F4E81C1156D1"),
                    new Guid("36600C62-78F8-45ED-9982-82A6A71D9E83"),
                    new Guid("6956766E-FEFA-47D4-8F20-F8AC20D4B069"),
                    new Guid("7B729ADE-99EA-4543-8992-1D8F84502E35"),
                    new Guid("EB003E19-B85C-4E5D-A6E6-0B80C5885CF6"),
                    new Guid("03255332-CA86-4AAE-A758-A014E7550614"),
                    new Guid("BD50C374-22D0-4B05-BE75-E330C4D04AD2"),
                    new Guid("6DD2A80F-3601-4391-B655-B8E0F4A7A604"),
                    new Guid("6EBABDEF-ED87-4E71-9E07-2581ACA4AFCF"),
                    new Guid("6365AB9A-2DE1-45F1-8D5D-0FF4F1B2445B"),
                    new Guid("4379F6DF-D92C-497B-9607-F73E03D5A584"),
                    new Guid("EEFC3EF1-3A9E-4E7D-A120-70BA38CD620A"),
                    new Guid("172145E2-D47C-4E04-8664-2849AF77B096"),
                    new Guid("D32C50DE-1BAB-49FD-B1F5-706964485519"),
                    new Guid("DEADBD80-3BA5-4099-A611-B83901CAC3CF"),
                    new Guid("697A0682-AFF5-42AE-81D6-157A2C31D461"),
                    new Guid("E60C69CA-1C0E-4510-9DCF-BA325279E34B"),
                    new Guid("10F2A481-415A-4362-8388-E4CCEE622C96"),
                    new Guid("1C7405CF-7C42-4102-8BCC-52BD7EF374B8"),
                    new Guid("DB37E902-4516-41CE-80DB-040281BA64D8"),
                    new Guid("51938234-8C6C-4FA4-A748-B02A20830E91"),
                    new Guid("2575A132-CF4B-4A34-B5F8-28168FC73DC5"),
                    new Guid("843A943B-22A4-44BF-BE46-5745914A3AEC"),
                    new Guid("F00722A0-E447-4062-9AA9-E2C13E80E6D1")
                };
            }
        }

        private ServiceTypes _serviceType;
        private ModeTypes _modeTypes;

        /// <summary>
        /// Counts handled metrics replies across all players; because the test below is &gt;=, the
        /// 50th reply and every later one dispatch StartJackpotSignal.
        /// </summary>
        private int _numberOfPlayers;

        public override void Execute()
        {
            try
            {
                // Retain keeps the strange command alive after Execute returns, so the channel
                // callbacks subscribed below can still use the injected members.
                Retain();
                UnityLogger.Initialize();
                // Each Clear call comes before its matching subscription, so it cannot remove the
                // handler this command adds.
                Channel.ClearServiceMessageEvents();
                Channel.OnServiceMessageReceived += OnServiceMessageReceived;
                Channel.ClearGameSelectEvents();
                Channel.OnGameSelectReceived += OnGameSelectReceived;
                Channel.ClearPotentialBetsAndDenominationEvents();
                Channel.OnPotentialBetsAndDenominationReceived += OnPotentialBetsAndDenominationReceived;
                Channel.ClearGameMetricsEvents();
                Channel.OnGameMetricsReceived += OnGameMetricsReceived;

                // Settings are copied before Connect, which reads WebSocketUrl back from GameModel
                // rather than from the DTO.
                GameModel.GameId = InitializationDto.GameId;
                GameModel.JackpotPeriod = InitializationDto.JackpotPeriod;
                GameModel.NumberOfLines = InitializationDto.NumberOfLines;
                GameModel.NumberOfReels = InitializationDto.NumberOfReels;
                GameModel.WebSocketUrl = InitializationDto.WebSocketUrl;
                GameModel.MaxLines = InitializationDto.MaxLines;

                // Initialize runs before Connect, and both run before any registration thread
                // starts sending.
                Channel.Initialize(InitializationDto.UserUid, InitializationDto.PortalId, InitializationDto.PlayerGroupId);
                Channel.Connect(GameModel.WebSocketUrl);

                // One thread per fixed id, so 50 threads are started; an exception here ends the
                // loop, but threads already started keep running.
                for (int i = 0; i < _players.Count; i++)
                {
                    ThreadedAction(i);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        /// <summary>
        /// Taking the index as a parameter gives the delegate its own copy of i, so each thread
        /// reads the id for its own loop pass.
        /// </summary>
        private void ThreadedAction(int i)
        {
            Thread thread = new Thread(delegate()
            {
                // Every thread writes the same shared GameModel.UserUid just before its own
                // SendRegister call; the order between threads is left to the scheduler.
                GameModel.UserUid = _players[i];
                Channel.SendRegister();
            });

            thread.Start();
        }

        /// <summary>
        /// First link of the reply chain: any service message triggers a selected-games request,
        /// and the message text and data are not read.
        /// </summary>
        private void OnServiceMessageReceived(string message, byte[] data)
        {
            try
            {
                // Convert.ToByte throws OverflowException when GameId is outside 0..255; the catch
                // logs it and no further request is sent for this reply.
                Channel.SendReqSelectedGames(Convert.ToByte(GameModel.GameId));
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        /// <summary>
        /// Second link: a game-select reply, whatever its data, leads to the bets-and-denominations
        /// request for the configured game.
        /// </summary>
        private void OnGameSelectReceived(byte[] data)
        {
            try
            {
                byte gameId = Convert.ToByte(GameModel.GameId);
                Channel.SendReqPotentialBetsAndDenominationsForGame(gameId);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        /// <summary>
        /// Parses a reply laid out at fixed offsets: byte 21 game id, bytes 22..24 a three-byte
        /// UTF-8 currency, byte 25 a count N, N four-byte values, then a count M with M four-byte
        /// values, then a count K with K one-byte values.
        /// </summary>
        private void OnPotentialBetsAndDenominationReceived(byte[] data)
        {
            try
            {
                int gameId = data[21];
                byte numberofPotentialDenominations = data[25];

                CreditAndWinModel.Currency = Encoding.UTF8.GetString(data, 22, 3);
                // The game id key comes from byte 21 of the reply, not from GameModel.GameId.
                CreditAndWinModel.CurrencyPerGame = new Dictionary<int, string> { { gameId, CreditAndWinModel.Currency } };

                // PotentialDenominations and the per-game array are filled with the same values
                // but are separate arrays.
                CreditAndWinModel.PotentialDenominations = new int[numberofPotentialDenominations];

                var denominations = new int[numberofPotentialDenominations];
                // denominations
                for (int i = 0; i < numberofPotentialDenominations; i++)
                {
                    // Denomination i occupies four bytes at 26 + i*4; with N = 3 they fill offsets
                    // 26..37.
                    int denomination = TCPHelper.InvertBytesForInt(data, 26 + i * 4, 4);
                    CreditAndWinModel.PotentialDenominations[i] = denomination;
                    denominations[i] = denomination;
                }
                CreditAndWinModel.DenominationsPerGame = new Dictionary<int, int[]> { { gameId, denominations } };

                // The bet block starts right after the denominations: with N = 3, betIndex = 26 +
                // 12 = 38, and data[38] holds the bet count M.
                var betIndex = 26 + data[25]*4;

                // The local variable is reused for the bet array; the array already stored in
                // DenominationsPerGame keeps its values.
                denominations = new int[data[betIndex]];
                for (int i = 0; i < data[betIndex]; i++)
                {
                    denominations[i] = TCPHelper.InvertBytesForInt(data, betIndex + 1 + i * 4, 4);
                }
                CreditAndWinModel.BetsPerGame = new Dictionary<int, int[]> { { gameId, denominations } };

                // With M = 2 at offset 38, the bets fill 39..46 and the next count sits at 38 + 1
                // + 8 = 47.
                var betForDenomIndex = betIndex + 1 + data[betIndex] * 4;

                denominations = new int[data[betForDenomIndex]];

                for (int i = 0; i < denominations.Length; i++)
                {
                    // These entries are single bytes, and int.Parse of the byte's invariant string
                    // gives back the same value in 0..255.
                    var bet = data[betForDenomIndex + 1 + i];
                    denominations[i] = int.Parse(bet.ToString(CultureInfo.InvariantCulture));
                }
                // Each per-game dictionary is replaced outright, so after this reply it holds only
                // the one game id read from byte 21.
                CreditAndWinModel.BetsForDenomination = new Dictionary<int, int[]> { { gameId, denominations } };
                
                // Sent only after all three blocks parse; an offset past the end of data throws
                // IndexOutOfRangeException, which is logged and leaves both requests unsent.
                Channel.SendChangeDenomination(100, Convert.ToByte(GameModel.GameId));
                Channel.SendGetGameMetrics(Convert.ToByte(GameModel.GameId));
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        /// <summary>
        /// Last link of the chain; it runs once per metrics reply, so with 50 registered players it
        /// is expected to run about 50 times.
        /// </summary>
        private void OnGameMetricsReceived(CreditStruct money, ushort replayBet, uint basicBet, byte numberOfFreeSpins, byte[] data)
        {
            try
            {
                UnityLogger.LogData(LoggingLevels.Command, "User initialized");
                CreditAndWinModel.CurrentCredit = money.CreditMeter;
                CreditAndWinModel.ShownCredit = money.CreditMeter;
                // The lookup uses GameModel.GameId, so it fails with KeyNotFoundException unless
                // byte 21 of the earlier reply matched it. Example: a first bet of 10 with credit
                // 5 gives NotEnoughCreditToPlay, and credit 10 gives CanPlay.
                ChangeGameStateSignal.Dispatch(CreditAndWinModel.BetsPerGame[GameModel.GameId][0] > CreditAndWinModel.CurrentCredit ? Enums.GameStates.NotEnoughCreditToPlay : Enums.GameStates.CanPlay);
                
                Channel.SendCurrentGameId(Convert.ToByte(GameModel.GameId));

                // Reached only when the lookup and the send above succeed, so failed replies are
                // not counted.
                _numberOfPlayers++;
                if (_numberOfPlayers >= 50)
                {
                    StartJackpotSignal.Dispatch();
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
