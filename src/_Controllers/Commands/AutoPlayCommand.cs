using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Scripts._Models;
using strange.extensions.command.impl;
using System;

namespace Assets.Scripts._Controllers.Commands
{
    /// <summary>
    /// Sends the injected IsStarted flag for the current game to the server. The AutoOn sound and
    /// AutoPlayStartedSignal go out whatever the flag's value.
    /// </summary>
    public class AutoPlayCommand : Command
    {
        #region Properties

        /// <summary>
        /// Gets or sets the reset timer signal instance
        /// </summary>
        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the unity logger.
        /// </summary>
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        /// <summary>
        /// Gets or sets the instance of the WebChannel
        /// </summary>
        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        /// <summary>
        /// Gets or sets the game model instance.
        /// </summary>
        [Inject]
        public GameModel GameModel { get; set; }

        /// <summary>
        /// Should the autoplay start right now
        /// </summary>
        [Inject]
        public bool IsStarted { get; set; }

        /// <summary>
        /// Gets or sets the play sound signal instance
        /// </summary>
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        /// <summary>
        /// Gets or sets the auto play started signal instance
        /// </summary>
        [Inject]
        public AutoPlayStartedSignal AutoPlayStartedSignal { get; set; }

        #endregion

        #region Other Methods

        public override void Execute()
        {
            try
            {
                // In NoPlay nothing is sent, played or signalled.
                if (GameModel.CurrentGameState == Enums.GameStates.NoPlay)
                    return;

                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.AutoOn });
                // If GameId does not fit in a byte, Convert throws. The catch then logs it and the
                // signals below are skipped.
                Channel.SendAutoPlay(Convert.ToByte(GameModel.GameId), IsStarted);
                ResetKeepAliveTimerSignal.Dispatch();
                AutoPlayStartedSignal.Dispatch();
            }
            catch (Exception exception)
            {
                // Failures are logged, not rethrown. Any steps after the failing one do not run.
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }

        #endregion
    }
}
