/*
 * Sets the starting denomination, bet and line count and pushes them to the UI. It picks the
 * denomination by SelectedDenominationIndex and shows the shown credit in UI units. It takes the
 * first bet for the current game and either the first or the last line option. It then derives the
 * UI bet and total bet from the denomination and dispatches bet, total bet, lines and a zero win.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Helpers;
using Assets.Scripts.Utilities;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;

namespace Assets.Scripts._Controllers.Commands
{
    public class SetInitialGameValuesCommand : strange.extensions.command.impl.Command
    {
        #region Injects
        [Inject] public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject] public GameModel GameModel { get; set; }
        [Inject] public BetUpdatedSignal BetUpdatedSignal { get; set; }
        [Inject] public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }
        [Inject] public LineUpdatedSignal LineUpdatedSignal { get; set; }
        [Inject] public CreditUpdatedSignal CreditUpdatedSignal { get; set; }
        [Inject] public WinUpdatedSignal WinUpdatedSignal { get; set; }
        [Inject] public IUnityLogger UnityLogger { get; set; }
        #endregion

        public override void Execute()
        {
            try
            {
                // SelectedDenominationIndex must be a valid index into PotentialDenominations, or
                // the catch below logs the out-of-range exception.
                CreditAndWinModel.CurrentDenomination = CreditAndWinModel.PotentialDenominations[CreditAndWinModel.SelectedDenominationIndex];
                var uiCredit = CreditHelper.ConvertInternalCredit2UICredit(CreditAndWinModel.ShownCredit, CreditAndWinModel.CurrentDenomination);
                
                CreditUpdatedSignal.Dispatch(uiCredit);
                
				CreditAndWinModel.BetType = BetTypes.Credit;
                CreditAndWinModel.PotentialBetIndex = 0;
                // The lowest bet option is index 0 of this game's bet list, kept in step with
                // PotentialBetIndex.
                CreditAndWinModel.Bet = CreditAndWinModel.BetsPerGame[GameModel.GameId][0];

				int lineIndex = 0;
				// With MaxLines set, the last entry of the line options is chosen; otherwise the
				// first.
				if (GameModel.MaxLines)
				{
					lineIndex = GameModel.LineValues[GameModel.NumberOfLines].Length - 1;
				}
				
				CreditAndWinModel.Line = GameModel.LineValues[GameModel.NumberOfLines][lineIndex];
				
				// The denomination is divided by 100 and the result truncated. Example: Bet 50 at
				// denomination 25 gives 12.5, which becomes 12; with 20 lines TotalBet is 240.
				var uiBet = (int)(CreditAndWinModel.Bet * (CreditAndWinModel.PotentialDenominations[CreditAndWinModel.SelectedDenominationIndex] / 100f));
                CreditAndWinModel.TotalBet = uiBet * CreditAndWinModel.Line;
                BetUpdatedSignal.Dispatch(uiBet);

                TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);

                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                WinUpdatedSignal.Dispatch(0);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
