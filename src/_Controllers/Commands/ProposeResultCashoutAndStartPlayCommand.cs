/*
 * Proposes the round result, then cashes out and keeps playing. The approval handler marks that
 * play continues after cashout and starts the cashout before anything else. After that it records
 * the jackpot value and type and, on a jackpot, raises the shown credit and the win by it. It
 * never disables buttons or shows a jackpot screen. The win counter gets the final total unless a
 * jackpot was already running.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    // ReSharper disable once InconsistentNaming
    public class ProposeResultCashoutAndStartPlayCommand : Command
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
        public StartCashoutSignal StartCashoutSignal { get; set; }

        [Inject]
        public UpdateBetCounterSignal UpdateBetCounterSignal { get; set; }

        [Inject]
        public UpdateWinCounterSignal UpdateWinCounterSignal { get; set; }
        
        public override void Execute()
        {
            Channel.ClearApprovedReceivedEvents();
            Channel.OnApprovedReceived += OnApprovedReceived;
            // The sent result holds the previous total bet and SumWin, with zeros in the other two
            // fields.
            Channel.SendProposeResult(GameType.Poker, new PlayStruct(CreditAndWinModel.PreviousTotalBet, 0, CreditAndWinModel.SumWin, 0), System.Convert.ToByte(GameModel.GameId));
            UpdateBetCounterSignal.Dispatch(CreditAndWinModel.PreviousTotalBet);
        }

        void OnApprovedReceived(CreditStruct money, uint maximumwinbank, PercentageHintEnum percentagehint, long jackpotValue, int jackpotWin, byte[] bytes)
        {
            // Both of these run before the jackpot guard, so the cashout starts even when a
            // jackpot is already running.
            GameModel.ContinuePlayAfterCashout = true;
            StartCashoutSignal.Dispatch();
            GameModel.ProposeResultSent = true;
            // From here on, nothing happens while a jackpot is running, including the win counter
            // update.
            if (GameModel.IsJackpotStarted) return;
            var totalGameWin = money.TotalGameWin;
            CreditAndWinModel.LocalJackpot = (int)jackpotValue;
            GameModel.Jackpot = (JackpotTypeEnum)jackpotWin;
            if (jackpotWin != (int)JackpotTypeEnum.NO_JACKPOT)
            {
                GameModel.IsJackpotStarted = true;
                CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit;
                CreditAndWinModel.ShownCredit += jackpotValue;
                // The jackpot is added to the displayed win; for example, a win of 30 with a
                // jackpot of 200 shows 230.
                totalGameWin = totalGameWin + jackpotValue;
            }
            UpdateWinCounterSignal.Dispatch(totalGameWin);
        }
    }
}
