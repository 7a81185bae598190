using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;
using System;

namespace Assets.Scripts._Controllers.Commands
{
    /// <summary>
    /// Moves to the next line count in the current game's line set, then updates total bet, sound
    /// and line display.
    /// </summary>
    public class ChangeLineCommand : Command
    {
        #region Members and Properties

        /// <summary>
        /// Gets or sets the instance of the unity logger.
        /// </summary>
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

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
        /// Gets or sets the instance of the show lines signal.
        /// </summary>
        [Inject]
        public ShowLinesSignal ShowLinesSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the line updated signal.
        /// </summary>
        [Inject]
        public LineUpdatedSignal LineUpdatedSignal { get; set; }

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

        #region Other Methods

        public override void Execute()
        {
            try
            {
                // When MaxLines is set, nothing changes and no sound or signal fires.
                if (GameModel.MaxLines)
                    return;

                CreditAndWinModel.LineIndex++;
                // The list is selected by NumberOfLines. Example: values {1, 5, 10} at index 2
                // wrap to index 0, giving 1.
                CreditAndWinModel.LineIndex %= GameModel.LineValues[GameModel.NumberOfLines].Length;
                CreditAndWinModel.Line = GameModel.LineValues[GameModel.NumberOfLines][CreditAndWinModel.LineIndex];
                CreditAndWinModel.TotalBet = CreditAndWinModel.Bet * CreditAndWinModel.Line;

                // SoundTypes must contain "ChangeLine" plus the line value, such as ChangeLine10,
                // or Enum.Parse throws. The line and total bet are already stored by then, and no
                // signal goes out.
                var soundDto = new SoundDto
                {
                    SoundType = (SoundTypes)Enum.Parse(typeof(SoundTypes), "ChangeLine" + CreditAndWinModel.Line)
                };
                PlaySoundSignal.Dispatch(soundDto);

                LineUpdatedSignal.Dispatch(CreditAndWinModel.Line);
                TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                ShowLinesSignal.Dispatch(CreditAndWinModel.Line);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }

        #endregion
    }
}
