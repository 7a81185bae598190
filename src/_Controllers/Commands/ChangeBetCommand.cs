using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;
using System;

namespace Assets.Scripts._Controllers.Commands
{
    /// <summary>
    /// Moves to the next bet in the current game's bet list and wraps to the first bet after the
    /// last.
    /// </summary>
    public class ChangeBetCommand : Command
    {
        #region Members and Properties

        /// <summary>
        /// Gets or sets the instance of the unity logger.
        /// </summary>
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        /// <summary>
        /// Gets or sets the instance of the credit and win model.
        /// </summary>
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        /// <summary>
        /// Gets or sets the instance of the game model.
        /// </summary>
        [Inject]
        public GameModel GameModel { get; set; }

        /// <summary>
        /// Gets or sets the instance of the bet updated signal.
        /// </summary>
        [Inject]
        public BetUpdatedSignal BetUpdatedSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the total bet updated signal.
        /// </summary>
        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the play sound signal.
        /// </summary>
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        #endregion

        public override void Execute()
        {
            try
            {
                PlaySoundSignal.Dispatch(new Dtos.SoundDto { SoundType = SoundTypes.Bet });
                int betsCount = CreditAndWinModel.BetsPerGame[GameModel.GameId].Length;

                // Example: with 5 bets and index 4, the index becomes 5, then 0. An empty bet list
                // makes the modulo throw, and the catch logs it after the increment has been
                // stored.
                CreditAndWinModel.PotentialBetIndex++;
                CreditAndWinModel.PotentialBetIndex %= betsCount;
                CreditAndWinModel.Bet = CreditAndWinModel.BetsPerGame[GameModel.GameId][CreditAndWinModel.PotentialBetIndex];
                CreditAndWinModel.TotalBet = CreditAndWinModel.Bet * CreditAndWinModel.Line;

                // Both signals carry the raw model values, not values scaled by the denomination.
                BetUpdatedSignal.Dispatch(CreditAndWinModel.Bet);
                TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }
    }
}
