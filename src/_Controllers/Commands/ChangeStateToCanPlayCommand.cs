using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;
using System;

namespace Assets.Scripts._Controllers.Commands
{
    /// <summary>
    /// Returns to CanPlay after a game. It may stop autoplay, hides lines, usually ends the game,
    /// then switches state.
    /// </summary>
    public class ChangeStateToCanPlayCommand : Command
    {
        #region Members and Properties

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
        /// Gets or sets the instance of the change game state signal.
        /// </summary>
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the model.
        /// </summary>
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        /// <summary>
        /// Gets or sets the instance of the game model.
        /// </summary>
        [Inject]
        public GameModel GameModel { get; set; }

        /// <summary>
        /// Gets or sets the instance of the stop autoplay signal.
        /// </summary>
        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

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
                // Autoplay stops whenever a bonus or a scatter is active.
                if (CreditAndWinModel.IsBonus || GameModel.IsInScatter)
                {
                    StopAutoPlaySignal.Dispatch();
                }

                HideLineSignal.Dispatch();

                // EndGameSignal is skipped only in ShowWinWithScatterInBonus when the game id is
                // not 8. Game id 8 always receives it.
                if (GameModel.CurrentGameState != Enums.GameStates.ShowWinWithScatterInBonus || GameModel.GameId == 8)
                {
                    EndGameSignal.Dispatch();
                }

                // Dispatched last, so the check above reads the state from before the switch.
                ChangeGameStateSignal.Dispatch(Enums.GameStates.CanPlay);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }
    }
}
