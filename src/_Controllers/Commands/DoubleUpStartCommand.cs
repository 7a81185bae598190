/*
 * Starts a double-up round through a chain of channel replies. Execute replaces the handlers for
 * game metrics, double-up, illegal bet and no-start, and sends a game-end message. When the
 * metrics reply arrives it sends the double-up stake. The double-up reply fills the card and
 * amount fields in CreditAndWinModel, then proposes the result to the server. The approval reply
 * finally switches the UI into the double-up screen. Every step runs inside a reply handler, so
 * each one depends on the server answering the message before it.
 */
using System;
using System.Globalization;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;

#region

#endregion

namespace Assets.Scripts._Controllers.Commands
{
    public class DoubleUpStartCommand : Command
    {
        /// <summary>
        /// Number of cards read from a double-up reply; it also sizes the card and suit arrays.
        /// </summary>
        private const int CardNumber = 5;

        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }

        [Inject]
        public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public DoubleUpUpdatedSignal DoubleUpUpdatedSignal { get; set; }

        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        [Inject]
        public HideLineSignal HideLineSignal { get; set; }

        [Inject]
        public EnableDoubleUpButtonsSignal EnableDoubleUpButtonsSignal { get; set; }

        [Inject]
        public CreditUpdatedSignal CreditUpdatedSignal { get; set; }

        /// <summary>
        /// Distinguishes the first double-up after a win from a repeat within the same double-up
        /// sequence; it selects the stake sent and whether SumWin is doubled.
        /// </summary>
        [Inject]
        public bool IsInitialStart { get; set; }

        public override void Execute()
        {
            try
            {
                var gameId = Convert.ToByte(GameModel.GameId);
                // Each Clear call comes before its matching subscription, so the handler added
                // here is attached after the channel's clear for that event.
                Channel.ClearGameMetricsEvents();
                Channel.OnGameMetricsReceived += OnGameMetricsReceivedBeforeDoubleUp;
                Channel.SendGameEnd(gameId);
                Channel.ClearDoubleUpEvents();
                Channel.OnDoubleUpReceived += OnDoubleUpReceived;
                Channel.ClearOnIllegalBetEvents();
                Channel.OnIllegalBet += OnIllegalBet;
                Channel.ClearOnNoStartEvents();
                Channel.OnNoStart += OnNoStart;
                // On a repeat double-up SumWin is doubled right away, for example 40 becomes 80,
                // before any reply arrives.
                if (!IsInitialStart) CreditAndWinModel.SumWin *= 2;
                ResetKeepAliveTimerSignal.Dispatch();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        /// <summary>
        /// None of the metric values are read; the reply only triggers the next request.
        /// </summary>
        private void OnGameMetricsReceivedBeforeDoubleUp(CreditStruct money, ushort replaybet, uint basicbet,
            byte numberoffreespins, byte[] bytes)
        {
            try
            {
                var gameId = Convert.ToByte(GameModel.GameId);
                // The first double-up stakes the current SumWin; later ones stake
                // DoubleUpPossibleWin from the previous double-up reply.
                Channel.SendPlayDoubleUp(gameId, IsInitialStart ? CreditAndWinModel.SumWin : CreditAndWinModel.DoubleUpPossibleWin);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        private void OnDoubleUpReceived(byte[] data)
        {
            try
            {
                var nums = new int[CardNumber];
                var signs = new int[CardNumber];
                CreditAndWinModel.DoubleUpCards = new int[CardNumber];
                CreditAndWinModel.DoubleUpCardSigns = new int[CardNumber];

                // Cards sit in byte pairs from offset 21, value then suit; for i = 4 they are
                // bytes 29 and 30.
                for (var i = 0; i < CardNumber; i++)
                {
                    nums[i] =
                        int.Parse(data[21 + (2*i)].ToString(CultureInfo.InvariantCulture));
                    signs[i] = int.Parse(data[22 + (2*i)].ToString(CultureInfo.InvariantCulture));
                    CreditAndWinModel.DoubleUpCards[i] = nums[i];
                    CreditAndWinModel.DoubleUpCardSigns[i] = signs[i];
                }

                // Three four-byte amounts follow the cards at offsets 31, 35 and 39, each read
                // through TCPHelper.InvertBytesForInt.
                var lastwin = TCPHelper.InvertBytesForInt(data, 31, 4);
                var possiblewin = TCPHelper.InvertBytesForInt(data, 35, 4);
                var limit = TCPHelper.InvertBytesForInt(data, 39, 4);
                
                // The shown double-up win is twice the last win; a last win of 50 gives 100.
                var currentdoubleupWin = lastwin * 2;

                // DoubleUpEndWin starts as the possible win; DoubleUpEndWithWinCommand later
                // compares it with SumWin.
                CreditAndWinModel.DoubleUpEndWin = possiblewin;
                CreditAndWinModel.DoubleUpLastWin = lastwin;
                CreditAndWinModel.DoubleUpPossibleWin = possiblewin;
                CreditAndWinModel.DoubleUpLimit = limit;
                CreditAndWinModel.DoubleUpWin = currentdoubleupWin;

                Channel.ClearApprovedReceivedEvents();
                Channel.OnApprovedReceived += OnApprovedReceived;
                // The proposed result carries the last win and the possible win; the approval
                // handler is attached before this message is sent.
                Channel.SendProposeResult(GameType.DoubleUp, new PlayStruct(lastwin, 0, possiblewin, 0),
                    Convert.ToByte(GameModel.GameId));
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        /// <summary>
        /// Only when the result is approved does the UI change: the old display is cleared, the
        /// credit shown, the double-up buttons disabled, then the double-up screen and interface
        /// shown.
        /// </summary>
        private void OnApprovedReceived(CreditStruct money, uint maximumwinbank, PercentageHintEnum percentagehint,
            long jackpotValue, int jackpotWin, byte[] bytes)
        {
            try
            {
                CleanupSignal.Dispatch();
                HideLineSignal.Dispatch();
                CreditUpdatedSignal.Dispatch(CreditAndWinModel.CurrentCredit);
                EnableDoubleUpButtonsSignal.Dispatch(false);
                ShowDoubleUpScreenSignal.Dispatch(true);
                SwitchInterfaceSignal.Dispatch(true);
                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                // The double-up figure shown is twice SumWin, which was already doubled in Execute
                // on a repeat round.
                DoubleUpUpdatedSignal.Dispatch(CreditAndWinModel.SumWin*2);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        private void OnIllegalBet(byte[] data)
        {
        }

        private void OnNoStart(byte[] data)
        {
            // A no-start reply only clears the double-up flag; no screen or state change is
            // dispatched.
            GameModel.IsInDoubleUp = false;
        }
    }
}
