/*
 * Sets the line count to the last option listed for the game's configured number of lines,
 * recomputes the total bet, and announces both through signals; exceptions are logged, not
 * rethrown.
 */
using System;
using System.Linq;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    public class SetMaxLinesCommand : Command
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public LineUpdatedSignal LineUpdatedSignal { get; set; }

        [Inject]
        public ShowLinesSignal ShowLinesSignal { get; set; }

        public override void Execute()
        {
            try
            {
                // Selecting the final entry means the index is count minus one; an empty list
                // yields -1 and the read below throws into the catch.
                CreditAndWinModel.LineIndex = GameModel.LineValues[GameModel.NumberOfLines].Count() - 1;
                CreditAndWinModel.Line = GameModel.LineValues[GameModel.NumberOfLines][CreditAndWinModel.LineIndex];
                // Bet times denomination over 100 is truncated to int, then multiplied by lines:
                // bet 3, denomination 50 and 10 lines give (int)1.5 = 1, so 10.
                CreditAndWinModel.TotalBet = (int)(CreditAndWinModel.Bet * (CreditAndWinModel.PotentialDenominations[CreditAndWinModel.SelectedDenominationIndex] / 100f)) * CreditAndWinModel.Line;

                ShowLinesSignal.Dispatch(CreditAndWinModel.Line);
                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }
    }
}
