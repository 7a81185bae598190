/*
 * Sends a game-end message for the current game id and resets the keep-alive timer.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts.TCP;
using UnityEngine;
using strange.extensions.command.impl;

#region

#endregion

namespace Assets.Scripts._Controllers.Commands
{
    public class EndGameCommand : Command
    {
        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        
        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        public override void Execute()
        {
            try
            {
                Debug.Log("EndGameCommand!!!!");
                    // Clears game-metrics subscriptions before sending and adds none, so the
                    // metrics reply to this game end reaches no handler cleared here.
                    Channel.ClearGameMetricsEvents();
                    // GameId goes through Convert.ToByte, so a value outside 0 to 255 throws and
                    // is logged by the catch below.
                    Channel.SendGameEnd(Convert.ToByte(GameModel.GameId));
                    ResetKeepAliveTimerSignal.Dispatch();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
