/*
 * Restores an in-progress poker round from a raw byte message and announces it. Execute reads five
 * cards and their suits, the hold suggestions, the win amount, the win type and the
 * hold-permission flag from fixed byte offsets in Data. It writes them into PokerModel and
 * CreditAndWinModel. Only then does it ask PokerParser to work out the game state and dispatch
 * ContinuePokerSignal, so both see the model already filled. Any exception in this chain is logged
 * and ends the command quietly.
 */
using System;
using System.Globalization;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Slot_Assets.Scripts.TCP;
using strange.extensions.command.impl;
using UnityEngine;

#region

#endregion

namespace Assets.Slot_Assets.Scripts._Controllers.Commands
{
    public class FillPokerCommand : Command
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public PokerModel PokerModel { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public byte[] Data { get; set; }

        [Inject]
        public bool GameEnd { get; set; }

        [Inject]
        public PokerParser PokerParser { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public ContinuePokerSignal ContinuePokerSignal { get; set; }

        public override void Execute()
        {
            try
            {
                Debug.Log("poker recall");
                // Both arrays are replaced on every run, so readers never see cards left over from
                // an earlier round.
                PokerModel.Cards = new int[5];
                PokerModel.CardSigns = new int[5];
                // Cards sit in byte pairs from offset 36, value first and suit second; for i = 2
                // the card is Data[40] and its suit Data[41], and the last pair is bytes 44 and
                // 45.
                for (var i = 0; i < 5; i++)
                {
                    // Formatting the byte and parsing it back gives the byte's numeric value, 0 to
                    // 255.
                    PokerModel.Cards[i] =
                        int.Parse(Data[36 + (2*i)].ToString(CultureInfo.InvariantCulture));
                    PokerModel.CardSigns[i] =
                        int.Parse(Data[37 + (2*i)].ToString(CultureInfo.InvariantCulture));
                }
                var holdOrWinningCards = new byte[5];
                Array.Copy(Data, 46, holdOrWinningCards, 0, 5);
                // Bytes 46 to 50 each map to one card; only a value of exactly 1 marks that card
                // as suggested to hold, and any other value reads as false.
                PokerModel.CardsSuggestedToHold = new[] { holdOrWinningCards[0] == 1, holdOrWinningCards[1] == 1, holdOrWinningCards[2] == 1, holdOrWinningCards[3] == 1, holdOrWinningCards[4] == 1 };

                // A four-byte unsigned win read from offset 51, so it spans bytes 51 to 54 and
                // ends just before the win type at 55.
                var numberofpokerwin = DataConverters.ArrayToUInt32(Data, 51);
                var pokerwintype = Data[55];

                PokerModel.Win = numberofpokerwin;
                // The unsigned win is cast to int for SumWin, so the same amount is stored in both
                // models.
                CreditAndWinModel.SumWin = (int) numberofpokerwin;
                PokerModel.PokerWinType = (PokerWinTypes) pokerwintype;

                // Bytes 56 to 63 are not read here; offset 64 holds the flag, and only 1 allows
                // holding.
                var fixingisallowed = Data[64];
                PokerModel.IsFixingAllowed = fixingisallowed == 1;

                // Runs after the models are written because the parser and the signal listeners
                // read them.
                PokerParser.ParseGameState(GameEnd, true);
                ContinuePokerSignal.Dispatch(GameEnd);

                Debug.Log("<color=yellow>POKER params</color> \n \n " +
                          "<b>win</b> " + numberofpokerwin + " \n " +
                          "<b>winType</b> " + pokerwintype + " \n " +
                          "<b>holdingAllowed</b> " + fixingisallowed + " \n " +
                          "<b>holdOrWinningCards</b> " + PokerModel.CardsSuggestedToHold[0] + " " +
                          PokerModel.CardsSuggestedToHold[1] + " " + PokerModel.CardsSuggestedToHold[2] + " " +
                          PokerModel.CardsSuggestedToHold[3] + " " + PokerModel.CardsSuggestedToHold[4] + " \n " +
                          "<b>cards</b> " + PokerModel.Cards[0] + " " + PokerModel.Cards[1] + " " + PokerModel.Cards[2] +
                          " " + PokerModel.Cards[3] + " " + PokerModel.Cards[4] + "  \n " +
                          "<b>card signs</b> " + PokerModel.CardSigns[0] + " " + PokerModel.CardSigns[1] + " " +
                          PokerModel.CardSigns[2] + " " + PokerModel.CardSigns[3] + " " + PokerModel.CardSigns[4] +
                          "\n \n" + GameModel.NextGameState + "\n \n");
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
