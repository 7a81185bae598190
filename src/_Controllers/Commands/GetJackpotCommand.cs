/*
 * Requests jackpot values starting at a given jackpot type and, if one reports zero, moves on to
 * the following types in turn. It dispatches the first nonzero value it receives.
 */
using System;
using System.Globalization;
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
    public class GetJackpotCommand : Command
    {
        /// <summary>
        /// Index of the jackpot most recently requested; it starts at JackpotType and increases by
        /// one for each zero reply.
        /// </summary>
        private int _jackpotType;

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public SwitchJackpotSignal SwitchJackpotSignal { get; set; }

        [Inject]
        public int JackpotType { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        public override void Execute()
        {
            try
            {
                _jackpotType = JackpotType;
                Channel.ClearJackpotEvents();
                Channel.OnJackpotReceived += OnJackpotReceived;
                Channel.SendGetJackpot(JackpotType, Convert.ToByte(GameModel.GameId));
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        private void OnJackpotReceived(byte[] data)
        {
            try
            {
                // The type dispatched is the one in the reply at byte 21, and the value is an
                // eight-byte integer from offset 22.
                var jackpotType = int.Parse(data[21].ToString(CultureInfo.InvariantCulture));
                var jackpotValue = DataConverters.ArrayToInt64(data, 22);

                // For example, with JackpotType 1 and three jackpots, zero replies lead to
                // requests for 2, then 0 (4 mod 3 wraps), then stop when 3 - 1 is no longer below
                // 3. At most NumberOfJackpots types are asked, and if all are zero nothing is
                // dispatched.
                if (jackpotValue == 0)
                {
                    _jackpotType++;
                    if (_jackpotType - JackpotType < GameModel.NumberOfJackpots)
                    {
                        var number = _jackpotType%GameModel.NumberOfJackpots;
                        Channel.SendGetJackpot(number, Convert.ToByte(GameModel.GameId));
                    }
                }
                else
                {
                    // The 64-bit value is cast to int for the signal.
                    SwitchJackpotSignal.Dispatch(jackpotType, (int) jackpotValue, false);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
