/*
 * Picks the next game state once a poker hand's win is known, choosing between a no-win path and
 * win-display states. On a losing hand it also closes out the round: it reports the zero-win
 * result to the server unless the hand is being recalled, updates the bet counter, and may signal
 * the end of the game. PokerModel.IsFixingAllowed then selects between the holding and non-holding
 * variant of each state.
 */
using System;
using System.Linq;
using Assets.Scripts._Controllers;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;

namespace Assets.Slot_Assets.Scripts.TCP
{
    public class PokerParser
    {

        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public WebChannelAGameSide Channel { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public UpdateBetCounterSignal UpdateBetCounterSignal { get; set; }
        [Inject]
        public EndGameSignal EndGameSignal { get; set; }
        [Inject]
        public PokerModel PokerModel { get; set; }
        

        public void ParseGameState(bool sendGameEnd, bool isRecall)
        {
            // Zero win is the losing path; it is the only branch that talks to the server or
            // dispatches signals, while the win branches below only set NextGameState.
            if (PokerModel.Win == 0)
            {
                // During a recall the result is not sent again, but the bet counter and state are
                // still updated.
                if (!isRecall)
                {
                    Channel.SendProposeResult(GameType.Poker,
                        new PlayStruct(CreditAndWinModel.TotalBet, 0, PokerModel.Win, 0),
                        Convert.ToByte(GameModel.GameId));
                }
                UpdateBetCounterSignal.Dispatch(CreditAndWinModel.TotalBet);
                // The end-of-game signal is raised only when sendGameEnd is false.
                if (!sendGameEnd)
                {
                    EndGameSignal.Dispatch();
                }
                GameModel.NextGameState = PokerModel.IsFixingAllowed ? GameStates.WaitingForHolds : GameStates.WaitingForInput;
            }
            else if (PokerModel.CardsSuggestedToHold.Any(item => !item))
            {
                // Reached only with a non-zero win and at least one card not suggested to hold,
                // e.g. [true, true, false, true, true] picks the partial-cards state when fixing
                // is allowed.
                GameModel.NextGameState = PokerModel.IsFixingAllowed ? GameStates.ShowingPlayerWinPartialCards : GameStates.ShowingPlayerWinAllCards;
            }
            else
            {
               // Every card is suggested to hold here, so with fixing allowed the state waits for
               // the player's fixing choice after showing the win.
               GameModel.NextGameState = PokerModel.IsFixingAllowed ? GameStates.ShowingPlayerWinAllCardsWaitForFixingChoice : GameStates.ShowingPlayerWinAllCards;
            }

        }
    }
}
