/*
 * Runs one poker deal as a retained command. Execute sends a can-play request with the total bet
 * and held cards, resets the hold list, and hooks the channel's deal, approved, illegal-bet and
 * no-start events. The deal handler copies cards, win and hold hints into PokerModel and
 * CreditAndWinModel and parses the game state, while the approved handler adds any jackpot to the
 * win counter and releases the command. GameModel.IsJackpotStarted links rounds: once set, later
 * Execute calls keep the jackpot type and later approvals return early.
 */
namespace Assets.Scripts._Controllers.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using strange.extensions.command.impl;
    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts.Enums;
    using Assets.Scripts.TCP;
    using Assets.Scripts.Utilities;
    using Assets.Scripts._Models;

    using GameModel = Assets.Scripts._Models.GameModel;
    using Slot_Assets.Scripts.TCP;


    public class StartPlayPokerCommand : Command
    {
        public StartPlayPokerCommand()
        {
        }

        #region Other injected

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

        [Inject]
        public PokerModel PokerModel { get; set; }


        [Inject]
        public CreditUpdatedSignal CreditUpdatedSignal { get; set; }

        [Inject]
        public StopWheelsSignal StopWheelsSignal { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public GetGameMetricsSignal GetGameMetricsSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }

        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        [Inject]
        public HideCardsSignal HideCardsSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public UpdateBetCounterSignal UpdateBetCounterSignal { get; set; }

        [Inject]
        public UpdateWinCounterSignal UpdateWinCounterSignal { get; set; }


        [Inject]
        public PokerParser PokerParser { get; set; }

        #endregion

        public override void Execute()
        {

            // In double-up the command returns before Retain, so nothing waits for replies.
            if (GameModel.IsInDoubleUp)
            {
                return;
            }


            Retain();

            GameModel.ProposeResultSent = false;
            // While a jackpot is running, its type carries over into this round.
            if (!GameModel.IsJackpotStarted)
            {
                GameModel.Jackpot = JackpotTypeEnum.None;
            }
            GameModel.IsAborted = false;


            CreditAndWinModel.PreviousTotalBet = CreditAndWinModel.TotalBet;

            Debug.Log("Cards to hold " + PokerModel.CardsToHold[0] + " " + PokerModel.CardsToHold[1] + " " + PokerModel.CardsToHold[2] + " " + PokerModel.CardsToHold[3] + " " + PokerModel.CardsToHold[4]);
            // Take(4) sends the first four of the five hold entries; the list is then replaced, so
            // the next round starts from five entries of 255.
            Channel.SendCanPlayP(CreditAndWinModel.TotalBet,
                                 PokerModel.CardsToHold.Take<byte>(4).ToArray(), Convert.ToByte(GameModel.GameId));

            PokerModel.CardsToHold = new List<byte> { 255, 255, 255, 255, 255 };


            // Clearing before subscribing leaves only this instance's handlers attached.
            Channel.ClearPokerDealEvents();
            Channel.OnPokerDealReceived += OnPokerDealReceived;

            Channel.ClearApprovedReceivedEvents();
            Channel.OnApprovedReceived += OnApprovedReceived;


            Channel.ClearOnIllegalBetEvents();
            Channel.OnIllegalBet += OnIllegalBet;

            Channel.ClearOnNoStartEvents();
            Channel.OnNoStart += OnNoStart;

            ResetKeepAliveTimerSignal.Dispatch();


            PlaySoundSignal.Dispatch(new Dtos.SoundDto { SoundType = SoundTypes.Bet });
            ChangeGameStateSignal.Dispatch(GameStates.PlayingRegularGame);

        }

        /// <summary>
        /// Credit and win are narrowed to int for the models; a hold hint is true only for a byte
        /// equal to 1, so [1,0,0,1,0] marks the first and fourth cards. No Release happens here;
        /// the command waits for approval.
        /// </summary>
        void OnPokerDealReceived(int[] cards, int[] cardSigns, byte[] holdOrWinningCards, uint win, ulong credit, byte winType, byte holdingAllowed)
        {
            try
            {
                CreditAndWinModel.CurrentCredit = (int)credit;
                CreditUpdatedSignal.Dispatch((int)credit);


                PokerModel.Cards = cards;
                PokerModel.CardSigns = cardSigns;
                PokerModel.CardsSuggestedToHold = new[] {
                                                holdOrWinningCards[0] == 1, holdOrWinningCards[1] == 1,
                                                holdOrWinningCards[2] == 1, holdOrWinningCards[3] == 1,
                                                holdOrWinningCards[4] == 1
                                            };
                PokerModel.Win = win;
                CreditAndWinModel.SumWin = (int)win;
                PokerModel.PokerWinType = (PokerWinTypes)winType;
                PokerModel.IsFixingAllowed = (holdingAllowed == 1);


                ApprovedSignal.Dispatch(false);

                PokerParser.ParseGameState(true, false);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        void OnApprovedReceived(CreditStruct money, uint maximumWinBank, PercentageHintEnum percentageHint, long jackpotValue, int jackpotWin, byte[] data)
        {
            try
            {
                GameModel.ProposeResultSent = true;

                // Returning inside the try also skips the Release after the catch, so the command
                // stays retained while a jackpot is running.
                if (GameModel.IsJackpotStarted)
                {
                    return;
                }


                long correctedWin = money.TotalGameWin;


                CreditAndWinModel.LocalJackpot = (int)jackpotValue;
                GameModel.Jackpot = (JackpotTypeEnum)jackpotWin;

                // With CurrentCredit 1000, a win of 40 and a jackpot of 500, ShownCredit becomes
                // 1500 and the counter gets 540; IsJackpotStarted makes later approvals return
                // early.
                if (jackpotWin != (int)JackpotTypeEnum.None)
                {
                    GameModel.IsJackpotStarted = true;
                    CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit + jackpotValue;
                    correctedWin += jackpotValue;
                }

                UpdateWinCounterSignal.Dispatch(correctedWin);

            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
            // Placed after the catch so that a throwing step above still releases the command.
            Release();
        }

        void OnIllegalBet(byte[] data)
        {
            Debug.Log("Illegal bet");
            HandleIllegal();
            Release();
        }

        void OnNoStart(byte[] data)
        {
            Debug.Log("No start");
            HandleIllegal();
            Release();
        }

        /// <summary>
        /// Same recovery as the reel command, plus hiding the dealt cards.
        /// </summary>
        void HandleIllegal()
        {
            try
            {
                GameModel.IsInDoubleUp = false;
                StopWheelsSignal.Dispatch();
                StopAutoPlaySignal.Dispatch();
                ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                GetGameMetricsSignal.Dispatch();
                HideCardsSignal.Dispatch();

            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
