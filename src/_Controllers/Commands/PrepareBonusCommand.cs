/*
 * Moves from the base game into the bonus without talking to the server. It dispatches, in order,
 * stop autoplay, end game, hide lines and cleanup, and then starts the bonus transition. Any
 * exception is logged.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts._Controllers.Commands
{
    // ReSharper disable once InconsistentNaming
    public class PrepareBonusCommand : Command
    {
        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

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
                Debug.Log("PrepareBonusCommand!!!!!!!!!!!!!!!!!!!!!!");
                // Autoplay is stopped first so that no new spin starts while the game is being
                // ended.
                StopAutoPlaySignal.Dispatch();
                EndGameSignal.Dispatch();
                HideLineSignal.Dispatch();
                CleanupSignal.Dispatch();
                // The transition comes last, after the game end and the cleanup have been
                // dispatched.
                StartBonusTransitionSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
