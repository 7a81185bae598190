/*
 * Clears the channel's game-metrics handlers and asks the server for the metrics of the current
 * game. It attaches no handler of its own, and any exception is logged.
 */
using System;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    // ReSharper disable once InconsistentNaming
    public class KeepAliveCommand : Command
    {
        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        public override void Execute()
        {
            try
            {
                Channel.ClearGameMetricsEvents();
                // GameId is sent as one byte; values above 255 throw, and the catch logs the
                // error.
                Channel.SendGetGameMetrics(System.Convert.ToByte(GameModel.GameId));
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
