/*
 * Requests game metrics from the server and applies the reply to credit, total bet and game state.
 * Retain keeps the command alive after Execute returns, so the reply can still reach
 * OnGameMetricsReceived, which calls Release at the end. The reply always sets both actual and
 * shown credit to the server's credit meter and dispatches that value converted for the current
 * denomination. The bet and state updates are skipped once whenever the mobile setting reports
 * externally added coins.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using UnityEngine;
using Debug = UnityEngine.Debug;
using strange.extensions.command.impl;

#region

#endregion

namespace Assets.Scripts._Controllers.Commands
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class GetGameMetricsCommand : Command
    {
        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public CreditUpdatedSignal CreditUpdatedSignal { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        
        public override void Execute()
        {
            try
            {
                // Retain comes first, before any message is sent, so the command is held until
                // Release runs in the reply handler.
                Retain();
                Debug.Log("----------------Execute GetGameMetricsCommand--------------------");
                Channel.ClearGameMetricsEvents();
                Channel.OnGameMetricsReceived += OnGameMetricsReceived;
                Channel.SendGetGameMetrics(Convert.ToByte(GameModel.GameId));
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        private void OnGameMetricsReceived(CreditStruct money, ushort replayBet, uint basicBet,
            byte numberOfFreeSpins, byte[] data)
        {
            try
            {
                Debug.Log("-------------------Game Metrics Received : GameModel.CurrentGameState : " + GameModel.CurrentGameState + " GameModel.NextGameState : " + GameModel.NextGameState);

                CreditAndWinModel.CurrentCredit = money.CreditMeter;
                CreditAndWinModel.ShownCredit = money.CreditMeter;
                // ShownCredit is converted with CurrentDenomination before dispatch, so listeners
                // get the UI value, not the internal meter.
                var credit = CreditHelper.ConvertInternalCredit2UICredit(CreditAndWinModel.ShownCredit,
                    CreditAndWinModel.CurrentDenomination);
                CreditUpdatedSignal.Dispatch(credit);
                
                // With externally added coins the credit is refreshed but bet and state are left
                // alone. The flag is reset so the next metrics reply updates them again.
                if(!MobileSettings._MobileSpecificSettings.externalyAddedCoins)
                {
                    TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                    // NextGameState is always set to CanPlay here; the state change itself is
                    // dispatched only when the game is in NoPlay.
                    GameModel.NextGameState = GameStates.CanPlay;
                    if (GameModel.CurrentGameState == GameStates.NoPlay)
                    {
                        Debug.Log("--------------- Game Metrics Received : ChangeGameStateSignal.Dispatch(Enums.GameStates.CanPlay);");
                        ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                    }
                } else {
                    MobileSettings._MobileSpecificSettings.externalyAddedCoins = false;
                }
                
                Release();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
