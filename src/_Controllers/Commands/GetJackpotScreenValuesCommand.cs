/*
 * Asks the server for the three jackpot values of the current game and shows each reply in the
 * scene object "JackpotInfo". Execute resets the channel's jackpot handlers, attaches
 * OnJackpotReceived and sends one request for each of the types 1, 3 and 2. Each reply is read
 * from fixed byte offsets into a type, a value and a text. The text replaces the news on that
 * type's label, the type and value go out on JackpotUpdatedSignal, and type 1 replies also start
 * the fall animations. Exceptions in either method are logged and not rethrown.
 */
using System;
using System.Globalization;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using UnityEngine;
using strange.extensions.command.impl;

namespace Assets.Scripts._Controllers.Commands
{
    // ReSharper disable once InconsistentNaming
    public class GetJackpotScreenValuesCommand : Command
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public JackpotUpdatedSignal JackpotUpdatedSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        bool startedAnimation = false;

        public override void Execute()
        {
            try
            {
                // This runs before the += below; in the other order the clear would remove the
                // handler that was just attached.
                Channel.ClearJackpotEvents();
                Channel.OnJackpotReceived += OnJackpotReceived;
                // If the object is missing, the handler stays attached but no request is sent.
                var jackpotInfoGO = GameObject.Find("JackpotInfo");
                if (jackpotInfoGO == null)
                    return;
                // GameId is sent as one byte; a value outside 0–255 makes Convert.ToByte throw,
                // and the catch below logs it.
                Channel.SendGetJackpot(1, System.Convert.ToByte(GameModel.GameId));
                Channel.SendGetJackpot(3, System.Convert.ToByte(GameModel.GameId));
                Channel.SendGetJackpot(2, System.Convert.ToByte(GameModel.GameId));
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
        
        void OnJackpotReceived(byte[] data)
        {
            try
            {
                // Offset 21 holds the jackpot type; parsing the byte's decimal text gives its
                // plain value, from 0 to 255.
                int jackpotType = int.Parse(data[21].ToString(CultureInfo.InvariantCulture));
                long value = DataConverters.ArrayToInt64(data, 22);
                // The text runs from offset 30 up to one byte before the end. For example, a
                // 40-byte message gives length 9, which covers bytes 30 to 38.
                string jackpotText = DataConverters.GetStringFromByteArray(data, 30, data.Length - 31);
                Debug.Log("jackpotText = " + jackpotText);
                var jackpotInfoGO = GameObject.Find("JackpotInfo");
                if (jackpotInfoGO != null)
                {
                    // Any type other than 1, 2 or 3 keeps the JackpotInfo root as the target, so
                    // the news component is looked up on the root itself.
                    Transform newsLabelGO = jackpotInfoGO.transform;
                    if (jackpotType == 3)
                    {
                        newsLabelGO = jackpotInfoGO.transform.FindChild("Platinum").FindChild("NewsLabel");
                    }
                    else if (jackpotType == 2)
                    {
                        newsLabelGO = jackpotInfoGO.transform.FindChild("Silver").FindChild("NewsLabel");
                    }
                    else if (jackpotType == 1)
                    {
                        newsLabelGO = jackpotInfoGO.transform.FindChild("Gold").FindChild("NewsLabel");
                    }

                    // Old messages are removed first, so the label shows only the newest text.
                    newsLabelGO.GetComponent<JackPotNewsAnimation>().RemoveAllMessage();
                    newsLabelGO.GetComponent<JackPotNewsAnimation>().AddMessage(jackpotText);
                }
                // This is dispatched even when JackpotInfo is missing; the (int) cast keeps only
                // the low 32 bits of the 64-bit value.
                JackpotUpdatedSignal.Dispatch(jackpotType, (int)value);
                // Only type 1 starts the falls. A value of 0 starts mode 0 on Platinum and Silver
                // and leaves Gold alone; any other value starts mode 1 on all three.
                if (jackpotType == 1 && value == 0)
                {
                    if (jackpotInfoGO != null)
                    {
                        jackpotInfoGO.transform.FindChild("Platinum").GetComponent<JackpotFall>().StartFall(0);
                        jackpotInfoGO.transform.FindChild("Silver").GetComponent<JackpotFall>().StartFall(0);
                    }
                }
                else if (jackpotType == 1 && value != 0)
                {
                    if (jackpotInfoGO != null)
                    {
                        jackpotInfoGO.transform.FindChild("Platinum").GetComponent<JackpotFall>().StartFall(1);
                        jackpotInfoGO.transform.FindChild("Gold").GetComponent<JackpotFall>().StartFall(1);
                        jackpotInfoGO.transform.FindChild("Silver").GetComponent<JackpotFall>().StartFall(1);
                    }
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
