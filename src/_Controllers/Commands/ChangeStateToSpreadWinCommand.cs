/*
 * Chooses which spread-win state to enter from the bonus flag and the remaining gratis turns in
 * CreditAndWinModel, and dispatches exactly one state change.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;

#region

#endregion

namespace Assets.Scripts._Controllers.Commands
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class ChangeStateToSpreadWinCommand : Command
    {
        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void Execute()
        {
            try
            {
                // The checks run in order: IsBonus with 3 turns gives ShowSpreadWinWithBonus;
                // IsBonus with 1 turn gives BonusFinishedWithSpreadWinAndBonus; no bonus with 1
                // turn gives BonusFinishedWithSpreadWin. Every other case, including IsBonus with
                // 0 turns, falls through to ShowSpreadWin.
                if (CreditAndWinModel.IsBonus && CreditAndWinModel.GratisTurns > 1)
                {
                    ChangeGameStateSignal.Dispatch(GameStates.ShowSpreadWinWithBonus);
                }
                else if (CreditAndWinModel.IsBonus && CreditAndWinModel.GratisTurns == 1)
                {
                    ChangeGameStateSignal.Dispatch(GameStates.BonusFinishedWithSpreadWinAndBonus);
                }
                else if (CreditAndWinModel.GratisTurns == 1)
                {
                     ChangeGameStateSignal.Dispatch(GameStates.BonusFinishedWithSpreadWin);
                }
                else 
                {
                    ChangeGameStateSignal.Dispatch(GameStates.ShowSpreadWin);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
