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
                if (CreditAndWinModel.IsBonus && CreditAndWinModel.GratisTurns > 1)
                {
                    ChangeGameStateSignal.Dispatch(Enums.GameStates.ShowSpreadWinWithBonus);
                }
                else if (CreditAndWinModel.IsBonus && CreditAndWinModel.GratisTurns == 1)
                {
                    ChangeGameStateSignal.Dispatch(Enums.GameStates.BonusFinishedWithSpreadWinAndBonus);
                }
                else if (CreditAndWinModel.GratisTurns == 1)
                {
                     ChangeGameStateSignal.Dispatch(Enums.GameStates.BonusFinishedWithSpreadWin);
                }
                else 
                {
                    ChangeGameStateSignal.Dispatch(Enums.GameStates.ShowSpreadWin);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
