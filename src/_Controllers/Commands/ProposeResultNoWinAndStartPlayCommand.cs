/*
 * Proposes a round that paid nothing and starts the next play. Execute sends the previous total
 * bet with a win of 0 and updates the bet counter at once. On approval it ends the game, attaches
 * a metrics handler and dispatches StartPlaySignal. It then marks the result as sent and, unless a
 * jackpot is running, stores the jackpot data and updates the win counter. OnGameMetricsReceived
 * copies the reported credit meter into CurrentCredit and broadcasts it.
 */
using System;

using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;

using strange.extensions.command.impl;

using UnityEngine;

namespace Assets.Scripts._Controllers.Commands
{
    // ReSharper disable once InconsistentNaming
    public class ProposeResultNoWinAndStartPlayCommand : Command
    {
        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        [Inject]
        public StartPlaySignal StartPlaySignal { get; set; }

        [Inject]
        public CreditUpdatedSignal CreditUpdatedSignal { get; set; }

        [Inject]
        public UpdateBetCounterSignal UpdateBetCounterSignal { get; set; }

        [Inject]
        public UpdateWinCounterSignal UpdateWinCounterSignal { get; set; }

        public override void Execute()
        {
            Channel.ClearApprovedReceivedEvents();
            Channel.OnApprovedReceived += OnApprovedReceived;
            Debug.Log("PreviousTotalBet = " + CreditAndWinModel.PreviousTotalBet);
            // The win position is fixed at 0, and SumWin is not read.
            Channel.SendProposeResult(GameType.Poker, new PlayStruct(CreditAndWinModel.PreviousTotalBet, 0, 0, 0), System.Convert.ToByte(GameModel.GameId));
            UpdateBetCounterSignal.Dispatch(CreditAndWinModel.PreviousTotalBet);
        }

        void OnApprovedReceived(CreditStruct money, uint maximumwinbank, PercentageHintEnum percentagehint, long jackpotValue, int jackpotWin, byte[] bytes)
        {
            Debug.Log("********************OnApprovedReceived");
            // EndGame is dispatched before the next play is started.
            EndGameSignal.Dispatch();
            // The handler is attached before StartPlaySignal, so it is in place for any metrics
            // that arrive once play begins. This command does not clear the metrics event first.
            Channel.OnGameMetricsReceived += OnGameMetricsReceived;
            StartPlaySignal.Dispatch();
            GameModel.ProposeResultSent = true;
            // While a jackpot is running, the jackpot fields and the win counter are left
            // untouched, but the game has still been ended and play started.
            if (GameModel.IsJackpotStarted) return;
            var totalGameWin = money.TotalGameWin;
            CreditAndWinModel.LocalJackpot = (int)jackpotValue;
            GameModel.Jackpot = (JackpotTypeEnum)jackpotWin;
            if (jackpotWin != (int)JackpotTypeEnum.NO_JACKPOT)
            {
                GameModel.IsJackpotStarted = true;
                CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit;
                CreditAndWinModel.ShownCredit += jackpotValue;
                // Even with a zero proposed win, a jackpot raises both numbers. For example, a
                // jackpot of 150 on a credit of 800 shows 950, and the counter shows TotalGameWin
                // + 150.
                totalGameWin = totalGameWin + jackpotValue;
            }
            UpdateWinCounterSignal.Dispatch(totalGameWin);
        }

        /// <summary>
        /// Only the credit meter is used. It becomes the real CurrentCredit, not ShownCredit, and
        /// is then broadcast.
        /// </summary>
        void OnGameMetricsReceived(CreditStruct money, ushort replayBet, uint basicBet, byte numberOfFreeSpins, byte[] data)
        {
            CreditAndWinModel.CurrentCredit = money.CreditMeter;
            CreditUpdatedSignal.Dispatch(CreditAndWinModel.CurrentCredit);
        }
    }
}
