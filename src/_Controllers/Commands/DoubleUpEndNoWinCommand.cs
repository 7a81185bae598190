/*
 * Closes a double-up round that ended without a win and returns the game to a playable state.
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
    public class DoubleUpEndNoWinCommand : Command
    {
        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void Execute()
        {
            try
            {
                // Order of dispatches: hide the double-up interface, end the game, show a win of
                // 0, then switch to CanPlay. IsInDoubleUp is cleared last, so listeners of these
                // signals still see it as true.
                SwitchInterfaceSignal.Dispatch(false);
                EndGameSignal.Dispatch();
                WinUpdatedSignal.Dispatch(0);
                ChangeGameStateSignal.Dispatch(Enums.GameStates.CanPlay);
                GameModel.IsInDoubleUp = false;
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
