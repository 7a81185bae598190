/*
 * Ends the current game on the server before a bonus with cashout. Execute stops autoplay,
 * attaches a one-reply metrics handler and sends the game end. For the Alpinist game only, it
 * first dispatches CleanupSignal. When the metrics arrive, the shown credit takes the reported
 * credit meter. The game then moves to BonusWinCashing, paylines are hidden and the bonus
 * transition starts.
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
    public class PepareBonusAndCashoutCommand : Command
    {
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public HideLineSignal HideLineSignal { get; set; }

        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }

        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        public override void Execute()
        {
            try
            {
                // The cleanup is game-specific; no other game id dispatches it here.
                if (GameModel.GameId == GameIds.Alpinist)
                {
                    CleanupSignal.Dispatch();
                }
                StopAutoPlaySignal.Dispatch();
                Channel.ClearGameMetricsEvents();
                // The handler is subscribed before SendGameEnd so the metrics reply is not missed;
                // the clear above drops any earlier metrics handlers.
                Channel.OnGameMetricsReceived += OnGameMetricsReceivedAfterWin;
                Channel.SendGameEnd(System.Convert.ToByte(GameModel.GameId));
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }

        /// <summary>
        /// Only the credit meter is read from the reply. It is written to ShownCredit before the
        /// state change, so views that react to BonusWinCashing already see the new credit.
        /// </summary>
        void OnGameMetricsReceivedAfterWin(CreditStruct money, ushort replaybet, uint basicbet, byte numberoffreespins, byte[] bytes)
        {
            try
            {
                CreditAndWinModel.ShownCredit = money.CreditMeter;
                ChangeGameStateSignal.Dispatch(Enums.GameStates.BonusWinCashing);
                HideLineSignal.Dispatch();
                StartBonusTransitionSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
