/*
 * Ends the red/black gamble with a win by sending a game end to the server and finishing locally
 * when metrics come back. Execute only registers the handler and sends; all credit changes and
 * state changes wait for the OnGameMetricsReceived callback. The handler adjusts CurrentCredit
 * when a recall is involved and sets ShownCredit to credit plus SumWin. It then hides the
 * double-up screen, records BonusFinishedWithWin as the previous state and moves the game to
 * Cashing.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Scripts._Models;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class RedBlackEndWithWinCommand : Command
    {
        #region Injects
        [Inject] public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }
        [Inject] public IUnityLogger UnityLogger { get; set; }
        [Inject] public WebChannelAGameSide Channel { get; set; }
        [Inject] public GameModel GameModel { get; set; }
        [Inject] public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject] public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }
        [Inject] public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }
        [Inject] public ChangeGameStateSignal ChangeGameStateSignal { get; set; }
        [Inject] public RedBlackModel RedBlackModel { get; set; }
        [Inject] public StopSoundSignal StopSoundSignal { get; set; }
        [Inject] public AutoPlaySignal AutoPlaySignal { get; set; }
        [Inject] public CleanupSignal CleanupSignal { get; set; }
        #endregion

        public override void Execute()
        {
            try
            {
                // Earlier subscribers are cleared first, so this command's handler is the only one
                // run for the metrics reply.
                Channel.ClearGameMetricsEvents();
                Channel.OnGameMetricsReceived += OnGameMetricsReceivedAfterDoubleUp;
                Channel.SendGameEnd(
                    Convert.ToByte(GameModel.GameId));
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }

        /// <summary>
        /// Runs on the channel's metrics reply after the game-end message. The reply's values are
        /// not read; only model state is used.
        /// </summary>
        private void OnGameMetricsReceivedAfterDoubleUp(CreditStruct money, ushort replaybet, uint basicbet, byte numberoffreespins, byte[] bytes)
        {
            try
            {
                //if a player wins in redBlack game and doesn't collect the collect button must be moved to 0 it is solved here.
                if(RedBlackModel.RecallWin > 0 || RedBlackModel.IsAfterRecall)
                {
                    // The flag is reset so a later end-with-win does not subtract SumWin a second
                    // time.
                    RedBlackModel.IsAfterRecall = false;
                    CreditAndWinModel.CurrentCredit -= CreditAndWinModel.SumWin;
                }

                CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit + CreditAndWinModel.SumWin;

                StopSoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.CardsMove });
                ShowDoubleUpScreenSignal.Dispatch(false);
                SwitchInterfaceSignal.Dispatch(false);
                GameModel.IsInDoubleUp = false;
                GameModel.PreviousGameState = GameStates.BonusFinishedWithWin;
                CleanupSignal.Dispatch();
                // Cashing is entered only after cleanup and after IsInDoubleUp is cleared, so the
                // double-up UI is already torn down.
                ChangeGameStateSignal.Dispatch(GameStates.Cashing);
                ResetKeepAliveTimerSignal.Dispatch();
                return;

            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
