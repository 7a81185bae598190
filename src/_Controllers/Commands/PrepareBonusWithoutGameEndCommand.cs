/*
 * Enters the bonus without ending the current game. It stops autoplay, hides the paylines,
 * dispatches cleanup and then starts the bonus transition. It sends no server message and sets no
 * game state. Errors are logged.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    // ReSharper disable once InconsistentNaming
    public class PrepareBonusWithoutGameEndCommand : Command
    {
        [Inject]
        public HideLineSignal HideLineSignal { get; set; }

        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void Execute()
        {
            try
            {
                StopAutoPlaySignal.Dispatch();
                HideLineSignal.Dispatch();
                CleanupSignal.Dispatch();
                // The transition is dispatched last, after lines are hidden and cleanup has run.
                StartBonusTransitionSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
