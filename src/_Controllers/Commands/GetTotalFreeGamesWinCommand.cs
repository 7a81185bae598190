/*
 * Requests the total free-games win for the current game. When the channel reports it,
 * OnTotalFreeGamesWinReceived stores the amount as CreditAndWinModel.SumWin and broadcasts it,
 * first on WinUpdatedSignal and then on TotalFreeGamesWinUpdatedSignal. Errors in either step are
 * logged only.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    // ReSharper disable once InconsistentNaming
    public class GetTotalFreeGamesWinCommand : Command
    {
        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public TotalFreeGamesWinUpdatedSignal TotalFreeGamesWinUpdatedSignal { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        public override void Execute()
        {
            try
            {
                Channel.ClearTotalFreeGamesWinEvents();
                // The handler is attached before the request goes out, so it is in place when the
                // reply arrives.
                Channel.OnTotalFreeGamesWinReceived += OnTotalFreeGamesWinReceived;
                Channel.SendGetTotalFreeGamesWin(System.Convert.ToByte(GameModel.GameId));
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }

        void OnTotalFreeGamesWinReceived(uint win)
        {

            try
            {
                // The unsigned win is cast to int before it is stored, because SumWin and the win
                // signal carry an int.
                CreditAndWinModel.SumWin = (int)win;
                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                // This comes after SumWin is set, so listeners that read the model see the new
                // total.
                TotalFreeGamesWinUpdatedSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
