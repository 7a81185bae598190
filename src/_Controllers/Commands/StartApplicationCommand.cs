/*
 * Starts a session by resetting error flags, wiring channel handlers, loading settings from the
 * injected initialization data and then running a chained handshake with the server. Each step's
 * reply arrives on a channel event whose handler sends the next request: register, then service
 * message, selected games, potential bets and denominations, and finally game metrics. The command
 * calls Retain at the start so it outlives Execute while these callbacks run, and calls Release in
 * the game-metrics handler once credit is set and popups are hidden. The first three events are
 * cleared before subscribing so handlers from an earlier run do not also fire.
 */
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using System.Text;

namespace Assets.Scripts._Controllers.Commands
{
    public class StartApplicationCommand : Command
    {
        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public UpdateHelpScreen UpdateHelpScreen { get; set; }

        [Inject]
        public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }

        [Inject]
        public GetJackpotSignal GetJackpotSignal { get; set; }

        [Inject]
        public GetJackpotScreenValuesSignal GetJackpotScreenValuesSignal { get; set; }

        [Inject]
        public InitializationDto InitializationDto { get; set; }

        [Inject]
        public ShowWaitPopupSignal ShowWaitPopupSignal { get; set; }

        [Inject]
        public HidePopupSignal HidePopupSignal { get; set; }

        [Inject]
        public RedBlackEndNoWinSignal RedBlackEndNoWinSignal { get; set; }

        [Inject]
        public ContinueKeepAliveSignal ContinueKeepAliveSignal { get; set; }

        [Inject]
        public StartJackpotSignal StartJackpotSignal { get; set; }

        [Inject]
        public HideSettingsSignal HideSettingsSignal { get; set; }

        [Inject]
        public HideShopSignal HideShopSignal { get; set; }

        /// <summary>
        /// Reset at the start of every service message; set only to Mode and Normal when those
        /// codes arrive.
        /// </summary>
        private ServiceTypes _serviceType;
        private ModeTypes _modeTypes;


        public override void Execute()
        {
            try
            {
                // Keeps the command alive after Execute returns; the matching Release is in
                // OnGameMetricsReceived, the last step of the handshake.
                Retain();
                GameModel.IsInError = false;
                GameModel.IsQuitting = false;
                // Each Clear runs before its subscription so only this command's handler receives
                // the event, even if the command has run before.
                Channel.ClearServiceMessageEvents();
                Channel.OnServiceMessageReceived += OnServiceMessageReceived;
                Channel.ClearGameSelectEvents();
                Channel.OnGameSelectReceived += OnGameSelectReceived;
                Channel.ClearPotentialBetsAndDenominationEvents();
                Channel.OnPotentialBetsAndDenominationReceived += OnPotentialBetsAndDenominationReceived;
                SmartLocalization.LanguageManager.Instance.ChangeLanguage(InitializationDto.Language.ToString());

                // Only with a non-empty user id are the settings copied into GameModel and the
                // channel connected; otherwise GameModel keeps its current values and no Connect
                // call is made here.
                if (InitializationDto.UserUid != Guid.Empty)
                {
                    UnityEngine.Debug.Log("*** GAME ID : " + InitializationDto.GameId);
                    GameModel.GameId = InitializationDto.GameId;
                    GameModel.JackpotPeriod = InitializationDto.JackpotPeriod;
                    GameModel.NumberOfLines = InitializationDto.NumberOfLines;
                    GameModel.NumberOfReels = InitializationDto.NumberOfReels;
                    GameModel.BonusMultiplier = InitializationDto.BonusMultiplier;
                    GameModel.BlockReelsInBonus = InitializationDto.BlockReelsInBonus;
                    GameModel.PortalId = InitializationDto.PortalId;
                    GameModel.UserUid = InitializationDto.UserUid;
                    GameModel.PlayerGroupId = InitializationDto.PlayerGroupId;
                    GameModel.WebSocketUrl = InitializationDto.WebSocketUrl;
                    GameModel.CurrentBrowserInfo = InitializationDto.CurrentBrowserInfo;
                    GameModel.MaxLines = InitializationDto.MaxLines;

                    if(InitializationDto.StartJackpot)
                    {
                        StartJackpotSignal.Dispatch();
                    }

                    Channel.Initialize(GameModel.UserUid, GameModel.PortalId, GameModel.PlayerGroupId);
                    Channel.Connect(GameModel.WebSocketUrl);
                }

                GameModel.Jackpot = JackpotTypeEnum.None;
                ButtonEnableSignal.Dispatch(false);
                if (!GameModel.IsInDoubleUp)
                {
                    SwitchInterfaceSignal.Dispatch(false);
                }

                UnityLogger.Initialize();
                // Starts the handshake; the server's service message reply is handled in
                // OnServiceMessageReceived.
                Channel.SendRegister();
                UnityEngine.Debug.Log("1. Send reg");
                // Reads the line value at the current LineIndex for NumberOfLines; if those values
                // are not loaded this throws, and the catch below rethrows instead of logging.
                UpdateHelpScreen.Dispatch(CreditAndWinModel.Bet, CreditAndWinModel.BetType, GameModel.LineValues[GameModel.NumberOfLines][CreditAndWinModel.LineIndex]);
                ResetKeepAliveTimerSignal.Dispatch();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        private void OnServiceMessageReceived(string message, byte[] data)
        {
                try
                {
                    _modeTypes = ModeTypes.None;
                    _serviceType = ServiceTypes.None;

                    // The reply carries the service type at byte 21 and the mode at byte 22; a
                    // shorter array throws and is logged.
                    var serviceTypeCode = data[21];
                    var modeTypeCode = data[22];

                    if (serviceTypeCode == 2)
                    {
                        _serviceType = ServiceTypes.Mode;
                    }
                    // Only service code 2 with mode code 0 advances the handshake; any other pair
                    // sends no request, so the chain waits for another service message.
                    if (_serviceType == ServiceTypes.Mode && modeTypeCode == 0)
                    {
                        _modeTypes = ModeTypes.Normal;
                        UnityEngine.Debug.Log("2. Send req selected games");
                        Channel.SendReqSelectedGames(Convert.ToByte(GameModel.GameId));
                    }
                }
                catch (Exception exception)
                {
                    UnityEngine.Debug.Log("OnServiceMessageReceived error");
                    UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
                }
        }

        /// <summary>
        /// Ignores the payload and asks for the potential bets and denominations of the configured
        /// game; GameId must fit in a byte or Convert.ToByte throws and the error is logged.
        /// </summary>
        private void OnGameSelectReceived(byte[] data)
        {
            try
            {
                var gameId = Convert.ToByte(GameModel.GameId);
                Channel.SendReqPotentialBetsAndDenominationsForGame(gameId);
                UnityEngine.Debug.Log("3. Send req potential bets");
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }

        private void OnPotentialBetsAndDenominationReceived(byte[] data)
        {
            try
            {
                // Layout as read here: game id at 21, three currency bytes at 22 to 24,
                // denomination count N at 25, then N four-byte values from 26.
                int gameId = data[21];

                var numberOfpotentialDenominationsPerGame = data[25];
                CreditAndWinModel.Currency = Encoding.UTF8.GetString(data, 22, 3);
                CreditAndWinModel.CurrencyPerGame = new Dictionary<int, string>
                {
                    { gameId, CreditAndWinModel.Currency }
                };

                // Two arrays are filled with the same values so PotentialDenominations and the
                // per-game dictionary do not share one array.
                CreditAndWinModel.PotentialDenominations = new int[numberOfpotentialDenominationsPerGame];
                var potentialDenominationsPerGameTmp = new int[numberOfpotentialDenominationsPerGame];
                for (var i = 0; i < numberOfpotentialDenominationsPerGame; ++i)
                {
                    var denom = TCPHelper.InvertBytesForInt(data, 26 + 4 * i, 4);
                    CreditAndWinModel.PotentialDenominations[i] = denom;
                    potentialDenominationsPerGameTmp[i] = denom;
                }

                // Each per-game dictionary is replaced with a single entry keyed by the id from
                // the payload, dropping any earlier games.
                CreditAndWinModel.DenominationsPerGame = new Dictionary<int, int[]>
                {
                    { gameId, potentialDenominationsPerGameTmp }
                };

                // Bets follow the denominations: with N = 2 the bet count sits at 26 + 2*4 = 34
                // and the bet values start at 35.
                var betIndex = 26 + data[25] * 4;
                var numberOfBets = data[betIndex];
                var potentialBetsPerGameTmp = new int[numberOfBets];
                for (var i = 0; i < numberOfBets; ++i)
                {
                    potentialBetsPerGameTmp[i] = TCPHelper.InvertBytesForInt(data, betIndex + 1 + 4 * i, 4);
                }

                CreditAndWinModel.BetsPerGame = new Dictionary<int, int[]>
                {
                    { gameId, potentialBetsPerGameTmp }
                };

                // With 3 bets after the count at 34, the next count is at 34 + 1 + 3*4 = 47 and
                // its one-byte values start at 48.
                var betForDenomIndex = betIndex + 1 + data[betIndex] * 4;
                var betForDenomTmp = new int[data[betForDenomIndex]];
                for (var i = 0; i < betForDenomTmp.Length; ++i)
                {
                    var bet = data[betForDenomIndex + 1 + i];
                    // Formatting the byte and parsing it back yields the same number, 0 to 255.
                    betForDenomTmp[i] = Int32.Parse(bet.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }

                CreditAndWinModel.BetsForDenomination = new Dictionary<int, int[]>
                {
                    { gameId, betForDenomTmp }
                };

                Channel.SendChangeDenomination(100, Convert.ToByte(GameModel.GameId));
                // Removing before adding keeps a single subscription if this reply arrives more
                // than once.
                Channel.OnGameMetricsReceived -= OnGameMetricsReceived;
                Channel.OnGameMetricsReceived += OnGameMetricsReceived;
                Channel.SendGetGameMetrics(Convert.ToByte(GameModel.GameId));
                UnityEngine.Debug.Log("4. Send get game metrics");
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }

        private void OnGameMetricsReceived(CreditStruct money, ushort replayBet, uint basicBet, byte numberOfFreeSpins, byte[] data)
        {
            try
            {
                // Unsubscribes first so later metrics messages do not repeat these startup steps.
                Channel.OnGameMetricsReceived -= OnGameMetricsReceived;
                // When GameModel is still in double-up, the no-win end signal is dispatched before
                // credit is loaded.
                if(GameModel.IsInDoubleUp)
                {
                    RedBlackEndNoWinSignal.Dispatch();
                }

                GetJackpotSignal.Dispatch(0);
                // Both actual and displayed credit take the server's credit meter, so they start
                // equal.
                CreditAndWinModel.CurrentCredit = money.CreditMeter;
                CreditAndWinModel.ShownCredit = money.CreditMeter;
                ShowWaitPopupSignal.Dispatch(false);
                HidePopupSignal.Dispatch();
                HideSettingsSignal.Dispatch();
                HideShopSignal.Dispatch();
                Channel.SendCurrentGameId(Convert.ToByte(GameModel.GameId));

                UnityEngine.Debug.Log("*** Current game ID : " + GameModel.GameId);

                UnityEngine.Debug.Log("5. Send current game id");
                ContinueKeepAliveSignal.Dispatch();
                // Matches the Retain in Execute, ending the command once the handshake is
                // complete.
                Release();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }
    }
}
