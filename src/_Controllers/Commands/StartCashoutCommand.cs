/*
 * Starts a cash-out by moving the camera down and, unless cashing has begun or double-up is
 * active, marking cashing, hiding the double-up button and setting the next state to Cashing. If
 * the game end has not been sent, it sends it and waits, retained, for the metrics reply before
 * switching state; otherwise it clears the sent flag and switches state at once. In both cases the
 * keep-alive reset and cleanup signals are dispatched right away, before any reply.
 */
using System;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class StartCashoutCommand : Command
    {
        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public HideLineSignal HideLineSignal { get; set; }

        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public ShowDoubleUpButtonSignal ShowDoubleUpButtonSignal { get; set; }

        [Inject]
        public MoveCameraToBottomSignal MoveCameraToBottomSignal { get; set; }

        public override void Execute()
        {
            try
            {
                MoveCameraToBottomSignal.Dispatch();
                // Guard against re-entry: a second call while IsCashingStarted is true only moves
                // the camera.
                if (!GameModel.IsCashingStarted && !GameModel.IsInDoubleUp)
                {
                    GameModel.IsCashingStarted = true;
                    ShowDoubleUpButtonSignal.Dispatch(false);
                    GameModel.NextGameState = GameStates.Cashing;
                    if (!GameModel.IsEndGameSent)
                    {
                        Retain();
                        // Clearing removes every other game-metrics handler, so the next metrics
                        // message reaches only the cash-out handler.
                        Channel.ClearGameMetricsEvents();
                        Channel.OnGameMetricsReceived += OnGameMetricsReceivedAfterWin;
                        Channel.SendGameEnd(Convert.ToByte(GameModel.GameId));
                        UnityEngine.Debug.Log("game end on cashout ");
                    }
                    else
                    {
                        // Resets the flag so a later cash-out sends the game end again; unlike the
                        // reply path, ShownCredit is left unchanged.
                        GameModel.IsEndGameSent = false;
                        if (GameModel.CurrentGameState != GameStates.Cashing)
                        {
                            GameModel.IsCashingStarted = false;
                            CreditAndWinModel.FreeGameWin = 0;
                            HideLineSignal.Dispatch();
                            ChangeGameStateSignal.Dispatch(GameModel.NextGameState);
                        }
                    }

                    ResetKeepAliveTimerSignal.Dispatch();
                    CleanupSignal.Dispatch();
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }

        private void OnGameMetricsReceivedAfterWin(CreditStruct money, ushort replaybet, uint basicbet, byte numberoffreespins, byte[] bytes)
        {
            try
            {
                // If the state is already Cashing no change is dispatched, but Release still runs
                // so the retained command ends.
                if (GameModel.CurrentGameState != GameStates.Cashing)
                {
                    GameModel.IsCashingStarted = false;
                    // Displayed credit is taken from the server's meter after the game end, before
                    // the state switch.
                    CreditAndWinModel.ShownCredit = money.CreditMeter;
                    CreditAndWinModel.FreeGameWin = 0;
                    HideLineSignal.Dispatch();
                    ChangeGameStateSignal.Dispatch(GameModel.NextGameState);
                }
                Release();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }
    }
}
