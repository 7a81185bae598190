/*
 * Tells the server which reel the player picked for a scatter, then ends the game unless a win is
 * still being shown. Game id and reel id are sent as single bytes taken from GameModel and the
 * injected ReelID.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Scripts._Models;
using strange.extensions.command.impl;

namespace Assets.Slot_Assets.Scripts._Controllers.Commands
{
    public class SendPickedScatterCommand : Command
    {
        #region Injects
        [Inject] public int ReelID { get; set; }
        [Inject] public WebChannelAGameSide Channel { get; set; }
        [Inject] public IUnityLogger UnityLogger { get; set; }
        [Inject] public GameModel GameModel { get; set; }
        [Inject] public EndGameSignal EndGameSignal { get; set; }
        #endregion

        public override void Execute()
        {
            try
            {
                // Convert.ToByte throws OverflowException for values outside 0–255. In that case
                // nothing is sent, and the exception is logged by the catch below.
                Channel.SendPickedScatter(Convert.ToByte(GameModel.GameId), Convert.ToByte(ReelID));

                // In the four win-showing states the game is left open; EndGameSignal is
                // dispatched only for every other state.
                if (GameModel.CurrentGameState != GameStates.ShowRegularWin
                    && GameModel.CurrentGameState != GameStates.ShowWinWithScatterAndBonus
                    && GameModel.CurrentGameState != GameStates.ShowWinWithScatter
                    && GameModel.CurrentGameState != GameStates.BonusFinishedWithScatterWin)
                {
                    EndGameSignal.Dispatch();
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
