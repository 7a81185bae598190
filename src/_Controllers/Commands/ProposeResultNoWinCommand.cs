/*
 * Proposes a no-win poker result carrying the previous total bet, then waits for the channel's
 * approval callback. On approval it ends the game and marks the proposal sent. Unless a jackpot is
 * already running, it also records the jackpot value and type, adds any won jackpot to the shown
 * credit and dispatches the combined win.
 */
using System;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;
using Assets.Scripts._Models;
using Assets.Scripts._Controllers.Signals;

namespace Assets.Scripts._Controllers.Commands
{
    public class ProposeResultNoWinCommand : Command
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
        public UpdateBetCounterSignal UpdateBetCounterSignal { get; set; }
        [Inject]
        public UpdateWinCounterSignal UpdateWinCounterSignal { get; set; }

        public override void Execute()
        {
            Channel.ClearApprovedReceivedEvents();
            Channel.ClearGameMetricsEvents();

            // The handler is attached before the proposal is sent, so the reply finds it in place.
            Channel.OnApprovedReceived += OnApprovedReceived;
            Channel.SendProposeResult(GameType.Poker, new PlayStruct(CreditAndWinModel.PreviousTotalBet, 0, 0, 0), Convert.ToByte(GameModel.GameId));

            UpdateBetCounterSignal.Dispatch(CreditAndWinModel.PreviousTotalBet);
        }

        private void OnApprovedReceived(CreditStruct money, uint maximumwinbank, PercentageHintEnum percentagehint,
            long jackpotValue, int jackpotWin, byte[] bytes)
        {
            EndGameSignal.Dispatch();
            GameModel.ProposeResultSent = true;

            // When a jackpot is already running, the end-game signal and flag still fire, but the
            // credit and win counters stay untouched.
            if (GameModel.IsJackpotStarted) return;

            long totalGameWin = money.TotalGameWin;

            CreditAndWinModel.LocalJackpot = (int)(jackpotValue);
            GameModel.Jackpot = (JackpotTypeEnum) jackpotWin;
            // Example: TotalGameWin 0 and jackpotValue 500 give shown credit = current credit +
            // 500 and a win counter of 500.
            if (jackpotWin != (int) JackpotTypeEnum.NO_JACKPOT)
            {
                GameModel.IsJackpotStarted = true;
                CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit;
                CreditAndWinModel.ShownCredit += jackpotValue;
                totalGameWin += jackpotValue;
            }

            UpdateWinCounterSignal.Dispatch(totalGameWin);
        }
    }
}
