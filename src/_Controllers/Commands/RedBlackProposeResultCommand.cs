/*
 * Sends the red/black guess result to the server and reacts to its approval or to an illegal-bet
 * reply. Execute resets both reply events to this command's handlers before sending. It then sends
 * a DoubleUp proposal, built from RedBlackModel.LastWin and PossibleWin, under
 * GameModel.AccessLock. On approval it updates the win counter, marks the proposal as sent, copies
 * LastWin into SumWin and signals approval. An illegal-bet reply is passed on only while the
 * player is still in double-up.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Scripts._Models;

namespace Assets.Scripts._Controllers.Commands
{
    public class RedBlackProposeResultCommand : strange.extensions.command.impl.Command
    {
        #region Injects
        [Inject] public IUnityLogger UnityLogger { get; set; }
        [Inject] public WebChannelAGameSide Channel { get; set; }
        [Inject] public GameModel GameModel { get; set; }
        [Inject] public RedBlackModel RedBlackModel { get; set; }
        [Inject] public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }
        [Inject] public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }
        [Inject] public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }
        [Inject] public StopSoundSignal StopSoundSignal { get; set; }
        [Inject] public StartCashoutSignal StartCashoutSignal { get; set; }
        [Inject] public RedBlackApprovedSignal RedBlackApprovedSignal { get; set; }
        [Inject] public RedBlackIllegalBetSignal RedBlackIllegalBetSignal { get; set; }
        [Inject] public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject] public UpdateBetCounterSignal UpdateBetCounterSignal { get; set; }
        [Inject] public UpdateWinCounterSignal UpdateWinCounterSignal { get; set; }
        #endregion

        public override void Execute()
        {
            try
            {
                // Each event is cleared before subscribing, so a reply is handled once by this
                // command and not by handlers from earlier runs.
                Channel.ClearApprovedReceivedEvents();
                Channel.OnApprovedReceived += OnApprovedReceived;

                Channel.ClearOnIllegalBetEvents();
                Channel.OnIllegalBet += OnIllegalBet;

                // The lock makes the IsAborted check and the send one step with respect to other
                // code that holds GameModel.AccessLock. An abort cannot land between the check and
                // the send.
                lock (GameModel.AccessLock)
                {
                    if (GameModel.IsAborted == false)
                    {
                        // LastWin goes in the first PlayStruct field and PossibleWin in the third;
                        // the other two fields are 0.
                        Channel.SendProposeResult(GameType.DoubleUp,
                            new PlayStruct(RedBlackModel.LastWin, 0, RedBlackModel.PossibleWin, 0),
                            Convert.ToByte(GameModel.GameId));

                        // The bet counter shows LastWin, the amount being staked on this guess.
                        UpdateBetCounterSignal.Dispatch(RedBlackModel.LastWin);
                    }
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }

        /// <summary>
        /// Called on the server's approval. Only money.TotalGameWin is read from the reply; the
        /// other arguments are ignored.
        /// </summary>
        private void OnApprovedReceived(CreditStruct money, uint maximumwinbank, PercentageHintEnum percentagehint, long jackpotValue, int jackpotWin, byte[] bytes)
        {
            try
            {
                UpdateWinCounterSignal.Dispatch(money.TotalGameWin);
                GameModel.ProposeResultSent = true;

                // The approved gamble makes LastWin the current win total that later end-of-game
                // code uses.
                CreditAndWinModel.SumWin = RedBlackModel.LastWin;
                RedBlackApprovedSignal.Dispatch();
                return;
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }

        private void OnIllegalBet(byte[] bytes)
        {
            try
            {
                // A reply that arrives after double-up has ended is ignored.
                if (!GameModel.IsInDoubleUp) return;
                RedBlackIllegalBetSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
