/*
 * Finishes a double-up that ended with a win, in two phases. Execute replaces the game-metrics
 * handler and sends a game-end message for the current game id. When the metrics reply arrives,
 * OnGameMetricsReceivedAfterDoubleUp updates the shown credit and SumWin from DoubleUpEndWin. It
 * then closes the double-up screen, leaves double-up mode, enters the Cashing state and resets the
 * keep-alive timer.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;

#region

#endregion

namespace Assets.Scripts._Controllers.Commands
{
    public class DoubleUpEndWithWinCommand : Command
    {
        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }

        [Inject]
        public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        public override void Execute()
        {
            try
            {
                Channel.ClearGameMetricsEvents();
                // Subscribes before sending so the reply to the game-end message reaches this
                // handler.
                Channel.OnGameMetricsReceived += OnGameMetricsReceivedAfterDoubleUp;
                Channel.SendGameEnd(Convert.ToByte(GameModel.GameId));
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        /// <summary>
        /// The metric values passed in are not used; every amount comes from CreditAndWinModel as
        /// left by the double-up.
        /// </summary>
        private void OnGameMetricsReceivedAfterDoubleUp(CreditStruct money, ushort replaybet, uint basicbet,
            byte numberoffreespins, byte[] bytes)
        {
            try
            {
                // With current credit 500, SumWin 40 and end win 80, shown credit becomes 580.
                // When the end win equals SumWin, the next branch gives the same total. When the
                // end win is smaller, neither branch runs and ShownCredit keeps its value.
                if (CreditAndWinModel.DoubleUpEndWin > CreditAndWinModel.SumWin)
                {
                    CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit + CreditAndWinModel.DoubleUpEndWin;
                }

                if (CreditAndWinModel.DoubleUpEndWin == CreditAndWinModel.SumWin)
                {
                    CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit + CreditAndWinModel.SumWin;
                }

                // SumWin takes the double-up result only after it has been compared against the
                // old SumWin above.
                CreditAndWinModel.SumWin = CreditAndWinModel.DoubleUpEndWin;
                ShowDoubleUpScreenSignal.Dispatch(false);
                SwitchInterfaceSignal.Dispatch(false);
                GameModel.IsInDoubleUp = false;
                ChangeGameStateSignal.Dispatch(Enums.GameStates.Cashing);
                ResetKeepAliveTimerSignal.Dispatch();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
