/*
 * Enters the bonus after a base-game win. It stops autoplay, shows the current SumWin, switches
 * the state to Cashing, ends the game, hides lines and starts the bonus transition. Unlike
 * PrepareBonusCommand, it sets a game state and does not dispatch CleanupSignal.
 */
using System;

using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;

using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    // ReSharper disable once InconsistentNaming
    public class PrepareBonusWithWinCommand : Command
    {
        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        [Inject]
        public HideLineSignal HideLineSignal { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void Execute()
        {
            try
            {
                StopAutoPlaySignal.Dispatch();
                // The existing SumWin is pushed to the display as it is; this command does not
                // change it.
                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                // The state is set to Cashing before EndGameSignal, so end-of-game listeners see
                // it.
                ChangeGameStateSignal.Dispatch(Enums.GameStates.Cashing);
                EndGameSignal.Dispatch();
                HideLineSignal.Dispatch();
                StartBonusTransitionSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
