/*
 * Forwards CreditAndWinModel.FreeGameWin to listeners of WinUpdatedSignal as a long. Any exception
 * raised during dispatch is logged through IUnityLogger and does not propagate.
 */
using System;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    public class UpdateFreeGamesWinCommand : Command
    {
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void Execute()
        {
            try
            {
                WinUpdatedSignal.Dispatch(CreditAndWinModel.FreeGameWin);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
