/*
 * Sends one play request built from the current bet, line and game id, switches the game state to
 * regular play and resets the keep-alive timer. The command stays retained until the approval
 * reply arrives; that reply only logs its arrival time and then releases the command. An exception
 * during sending logs and releases at once.
 */
using System;
using System.Globalization;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts._Controllers.Commands
{
    public class TestStartPlayCommand : Command
    {
        private bool _specialLines;

        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }
        [Inject]
        public WebChannelAGameSide Channel { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public ApprovedSignal ApprovedSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }

        public override void Execute()
        {
            try
            {
                // Retained so the approval callback can run after Execute returns; the catch below
                // and the callback are the two places that call Release.
                Retain();

                Debug.Log("Can play f sent");
                UnityLogger.LogData(LoggingLevels.Command, "Can play f sent- "+DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
                // Line and game id pass through their invariant string form into byte.Parse, which
                // throws OverflowException outside 0..255; the catch then logs and releases.
                Channel.SendCanPlayF(CreditAndWinModel.Bet, byte.Parse(CreditAndWinModel.Line.ToString(CultureInfo.InvariantCulture)), byte.Parse(GameModel.GameId.ToString(CultureInfo.InvariantCulture)));
                ChangeGameStateSignal.Dispatch(Enums.GameStates.PlayingRegularGame);
                // The handler is attached after the request is sent, and clearing first means only
                // this handler is left on the event once it is attached.
                Channel.ClearGameApprovedFReceivedEvents();
                Channel.OnGameApprovedFReceived += OnGameApprovedFReceived;
                ResetKeepAliveTimerSignal.Dispatch();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
                Release();
            }
        }

        private void OnGameApprovedFReceived(byte[] pictureArray, byte[] data)
        {
            try
            {
                UnityLogger.LogData(LoggingLevels.Command, "Approved f received - "+ DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
            // Release sits outside the try, so the command is let go even if logging throws.
            Release();
        }
    }
}
