using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;
using System;

namespace Assets.Scripts._Controllers.Commands
{
    /// <summary>
    /// Prepares a new spin: cleans up, hides lines and ends the previous game, then starts play.
    /// </summary>
    public class ChangeStateToPlayingCommand : Command
    {
        #region Members and Properties

        /// <summary>
        /// Gets or sets the instance of the cleanup signal.
        /// </summary>
        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the hide line signal.
        /// </summary>
        [Inject]
        public HideLineSignal HideLineSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the end game signal.
        /// </summary>
        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the start play signal.
        /// </summary>
        [Inject]
        public StartPlaySignal StartPlaySignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the unity logger.
        /// </summary>
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        #endregion

        public override void Execute()
        {
            try
            {
                // StartPlaySignal goes out only after the cleanup and end-game signals. If a
                // listener throws, the later signals are skipped and the error is logged.
                CleanupSignal.Dispatch();

                HideLineSignal.Dispatch();
                EndGameSignal.Dispatch();

                StartPlaySignal.Dispatch();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }
    }
}
