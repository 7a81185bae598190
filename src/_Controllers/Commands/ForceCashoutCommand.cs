/*
 * Cash-out handling that only switches the game state to CanPlay; a failing dispatch is logged at
 * the Command level.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;

#region

#endregion

namespace Assets.Scripts._Controllers.Commands
{
    public class ForceCashoutCommand : Command
    {
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void Execute()
        {
            try
            {
                ChangeGameStateSignal.Dispatch(Enums.GameStates.CanPlay);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
