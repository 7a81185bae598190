/*
 * Mediates the five-card poker hand. Cards are dealt from PokerModel when a play is approved or
 * continued. Once the view reports that every card has turned over, GameModel.NextGameState is
 * applied and the card handling for that state follows. The player's held cards live in
 * PokerModel.CardsToHold as five bytes: each is a card index 0–4 or 255 for an empty slot. Card
 * clicks fill or clear these slots and decide whether the start button is enabled. Jackpot wins
 * are announced first, and a seven-second coroutine delays the follow-up: a state change, cashout
 * or red/black. Auto-play, bet changes and state changes switch card clicking on or off. State
 * changes also pass a 0 or 1 to the host page's SendTotalBet through Application.ExternalCall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Mechanics.Animations;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.GameStates;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class CardUIMediator : Mediator
    {
        [Inject]
        public ApprovedSignal ApprovedSignal { get; set; }

        [Inject]
        public PokerModel PokerModel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public StartPlaySignal StartPlaySignal { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public EnableStartButton EnableStartButton { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        [Inject]
        public ShowWinTypeSignal ShowWinTypeSignal { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public ShowJackpotWinSignal ShowJackpotWinSignal { get; set; }

        [Inject]
        public HideCardsSignal HideCardsSignal { get; set; }

        [Inject]
        public AutoPlaySignal AutoPlaySignal { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public StartJackpotSignal StartJackpotSignal { get; set; }

        [Inject]
        public MoveCameraToBottomSignal MoveCameraToBottomSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public ChangeSpecificLineSignal ChangeSpecificLineSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public ContinuePokerSignal ContinuePokerSignal { get; set; }

        [Inject]
        public ShowJackpotAndCashoutSignal ShowJackpotAndCashoutSignal { get; set; }

        [Inject]
        public ShowJackpotAndStartRedBlackSignal ShowJackpotAndStartRedBlackSignal { get; set; }

        [Inject]
        public StartCashoutSignal StartCashoutSignal { get; set; }

        [Inject]
        public RedBlackStartSignal RedBlackStartSignal { get; set; }

        private CardUI _view;

        [Inject]
        public CardUI View
        {
            set { _view = value; }
        }

        /// <summary>
        /// Mirrors the last AutoPlaySignal value. While it is true, FirstHandNoWin and FirstHandWin
        /// results leave cards unclickable.
        /// </summary>
        private bool _isAutoPlayStarted;
        /// <summary>
        /// Cleared on every new play or continued play. OnTotalBetUpdated reads and writes it to
        /// tell a raised total from a lowered one.
        /// </summary>
        private bool _isInUpperBet;
        /// <summary>
        /// Set from ContinuePokerSignal. When true, a FirstHandAllWin result does not dispatch
        /// EndGameSignal.
        /// </summary>
        private bool _gameEnd;

        public override void OnRegister()
        {
            // The view is initialised before any signal can reach it. There is no try/catch here,
            // so each child of the view must carry a PokerCardRotation component. Otherwise the
            // subscription loop throws out of OnRegister.
            _view.Initialize();
            StartPlaySignal.AddListener(OnStartPlay);
            ApprovedSignal.AddListener(OnApproved);
            AutoPlaySignal.AddListener(OnAutoPlay);
            GameStateChangedSignal.AddListener(OnGameStateChanged);
            HideCardsSignal.AddListener(OnHideCards);
            TotalBetUpdatedSignal.AddListener(OnTotalBetUpdated);
            ChangeSpecificLineSignal.AddListener(OnChangeSpecificLine);
            ContinuePokerSignal.AddListener(OnContinuePoker);
            ShowJackpotAndCashoutSignal.AddListener(OnShowJackpotAndCashout);
            ShowJackpotAndStartRedBlackSignal.AddListener(OnShowJackpotAndRedBlack);
            _view.AllCardsRotatedSignal.AddListener(OnAllCardsRotated);
            _view.FlipCardSignal.AddListener(OnFlipCard);
            
            // Each card gets its own click subscription. OnRemove walks the same Children array to
            // detach them.
            for (int i = 0; i < _view.Children.Length; i++)
            {
                var child = _view.Children[i];
                child.GetComponent<PokerCardRotation>().PokerCardClickedSignal.AddListener(OnCardClicked);
            }
        }

        public override void OnRemove()
        {
            StartPlaySignal.RemoveListener(OnStartPlay);
            ApprovedSignal.RemoveListener(OnApproved);
            AutoPlaySignal.RemoveListener(OnAutoPlay);
            GameStateChangedSignal.RemoveListener(OnGameStateChanged);
            HideCardsSignal.RemoveListener(OnHideCards);
            TotalBetUpdatedSignal.RemoveListener(OnTotalBetUpdated);
            ChangeSpecificLineSignal.RemoveListener(OnChangeSpecificLine);
            ContinuePokerSignal.RemoveListener(OnContinuePoker);
            ShowJackpotAndCashoutSignal.RemoveListener(OnShowJackpotAndCashout);
            ShowJackpotAndStartRedBlackSignal.RemoveListener(OnShowJackpotAndRedBlack);
            _view.AllCardsRotatedSignal.RemoveListener(OnAllCardsRotated);
            _view.FlipCardSignal.RemoveListener(OnFlipCard);

            for (int i = 0; i < _view.Children.Length; i++)
            {
                var child = _view.Children[i];
                child.GetComponent<PokerCardRotation>().PokerCardClickedSignal.RemoveListener(OnCardClicked);
            }
        }

        /// <summary>
        /// Acts as if the card at this index had been pressed. The index must be a valid position
        /// in Children.
        /// </summary>
        private void OnChangeSpecificLine(int index)
        {
            var child = _view.Children[index];
            child.GetComponent<PokerCardRotation>().SimulateMouseDown();
        }

        /// <summary>
        /// Starting auto-play always disables the cards. Stopping it enables them again only in
        /// CanPlay, FirstHandNoWin or SecondHandNoWin; in any other state they stay as they are.
        /// </summary>
        private void OnAutoPlay(bool isStarted)
        {
            _isAutoPlayStarted = isStarted;
            if (isStarted)
                _view.EnableCards(false);
            if (!isStarted)
                if (GameModel.CurrentGameState == Enums.GameStates.CanPlay ||
                    GameModel.CurrentGameState == Enums.GameStates.FirstHandNoWin ||
                    GameModel.CurrentGameState == Enums.GameStates.SecondHandNoWin)
                {
                    _view.EnableCards(true);
                }
        }

        private void OnHideCards()
        {
            _view.HideCards();
        }

        /// <summary>
        /// Resets for a new round. A PrevBetIndex of -1 means there is no earlier bet that
        /// OnCardClicked could restore. Cards are hidden, made unclickable and unframed until the
        /// approved deal arrives.
        /// </summary>
        private void OnStartPlay()
        {
            MoveCameraToBottomSignal.Dispatch();
            StartJackpotSignal.Dispatch();
            PokerModel.PrevBetIndex = -1;
            _isInUpperBet = false;
            _view.HideCards();
            _view.EnableCards(false);
            _view.StopWinFrame();
        }

        private void OnApproved(bool forceStop)
        {
            // Deals the signs and cards held in PokerModel into the view, then asks it to show
            // them.
            _view.PrepareCards(PokerModel.CardSigns, PokerModel.Cards);
            _view.TryShowCards();
        }

        /// <summary>
        /// Does the OnStartPlay reset without the camera move and the OnApproved deal in one step.
        /// It also stores gameEnd for AllCardsShownBehavior.
        /// </summary>
        private void OnContinuePoker(bool gameEnd)
        {
            StartJackpotSignal.Dispatch();
            PokerModel.PrevBetIndex = -1;
            _isInUpperBet = false;
            _view.HideCards();
            _view.EnableCards(false);
            _view.StopWinFrame();
            _gameEnd = gameEnd;
            _view.PrepareCards(PokerModel.CardSigns, PokerModel.Cards);
            _view.TryShowCards();
        }

        /// <summary>
        /// With a jackpot running, the jackpot is announced with value 100 and the usual state
        /// handling waits seven seconds. Otherwise the handling runs at once.
        /// </summary>
        private void OnAllCardsRotated()
        {
            if (GameModel.IsJackpotStarted)
            {
                Debug.Log("----" + "Allcardsrotated");
                ShowJackpotWinSignal.Dispatch((int)GameModel.Jackpot, 100);
                StartCoroutine(DelayedAllCardsShownBehavior(7f));
            }
            else
                AllCardsShownBehavior();
        }

        private IEnumerator DelayedAllCardsShownBehavior(float time)
        {
            yield return new WaitForSeconds(time);
            // The flag is cleared before the state is applied, so the next rotation takes the
            // immediate path.
            GameModel.IsJackpotStarted = false;
            AllCardsShownBehavior();
        }

        /// <summary>
        /// Announces the jackpot, then starts cashout after seven seconds. This path has no state
        /// change and no card handling.
        /// </summary>
        private void OnShowJackpotAndCashout()
        {
            ShowJackpotWinSignal.Dispatch((int)GameModel.Jackpot, 100);
            StartCoroutine(DelayedCashout(7f));
        }

        private IEnumerator DelayedCashout(float time)
        {
            yield return new WaitForSeconds(time);
            StartCashoutSignal.Dispatch();
        }

        /// <summary>
        /// Announces the jackpot, then starts red/black after seven seconds, with the start flag
        /// set to true.
        /// </summary>
        private void OnShowJackpotAndRedBlack()
        {
            ShowJackpotWinSignal.Dispatch((int)GameModel.Jackpot, 100);
            StartCoroutine(DelayedRedBlack(7f));
        }

        private IEnumerator DelayedRedBlack(float time)
        {
            yield return new WaitForSeconds(time);
            RedBlackStartSignal.Dispatch(true);
        }

        /// <summary>
        /// Dispatches the next state first, then does the card handling for that state. States not
        /// listed in the switch only get the dispatch.
        /// </summary>
        private void AllCardsShownBehavior()
        {
            ChangeGameStateSignal.Dispatch(GameModel.NextGameState);
            switch (GameModel.NextGameState)
            {
                case Enums.GameStates.FirstHandNoWin:
                    // Copies the five suggestion flags into a new array, so later clicks on
                    // CardsSuggestedToHold do not change this snapshot. Together with
                    // PrevBetIndex, the snapshot lets OnCardClicked restore this bet if the player
                    // returns to the suggested holds. CardsSuggestedToHold needs at least five
                    // entries.
                    PokerModel.PrevCardsSuggestedToHold = new bool[] { PokerModel.CardsSuggestedToHold[0], PokerModel.CardsSuggestedToHold[1],
                        PokerModel.CardsSuggestedToHold[2], PokerModel.CardsSuggestedToHold[3], PokerModel.CardsSuggestedToHold[4] };
                    PokerModel.PrevBetIndex = CreditAndWinModel.PotentialBetIndex;

                    if (!_isAutoPlayStarted)
                        _view.EnableCards(true);
                    SetHoldingCards();
                    EndGameSignal.Dispatch();
                    break;
                case Enums.GameStates.FirstHandAllWin:
                    WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                    PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.PokerWin });
                    // On an all-win, all five cards are framed and held, and cards are enabled
                    // even during auto-play.
                    _view.SetWinFrame(new[] { true, true, true, true, true });
                    PokerModel.CardsSuggestedToHold = new[] { true, true, true, true, true };
                    SetHoldingCards();
                    _view.EnableCards(true);
                    ShowWinTypeSignal.Dispatch();
                    // Runs again after ShowWinTypeSignal, rebuilding CardsToHold from the flags as
                    // they stand at that point.
                    SetHoldingCards();
                    // A continued game flagged as ended skips the end-of-game dispatch.
                    if (!_gameEnd)
                        EndGameSignal.Dispatch();
                    break;
                case Enums.GameStates.FirstHandWin:
                    PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.PokerWin });
                    WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                    if (!_isAutoPlayStarted) _view.EnableCards(true);
                    SetHoldingCards();
                    _view.SetWinFrame(PokerModel.CardsSuggestedToHold);
                    ShowWinTypeSignal.Dispatch();
                    break;
                case Enums.GameStates.SecondHandWin:
                    PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.PokerWin });
                    WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                    _view.SetWinFrame(PokerModel.CardsSuggestedToHold);
                    _view.EnableCards(false);
                    _view.ClearHolding();
                    ShowWinTypeSignal.Dispatch();
                    break;
                case Enums.GameStates.SecondHandNoWin:
                    _view.EnableCards(false);
                    _view.ClearHolding();
                    // After a losing second hand, nothing is held and all five slots are empty.
                    PokerModel.CardsToHold = new List<byte> { 255, 255, 255, 255, 255 };
                    break;
            }
        }

        /// <summary>
        /// isFixed true writes cardIndex into the first empty (255) slot and sets its suggestion
        /// flag. If no slot is empty, nothing is changed. isFixed false empties every slot holding
        /// cardIndex and clears its flag. Example: [1,3,255,255,255] with card 0 fixed becomes
        /// [1,3,0,255,255], and the sort below makes it [0,1,3,255,255].
        /// </summary>
        private void OnCardClicked(int cardIndex, bool isFixed)
        {
            PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.SelectChip });
            if (isFixed)
            {
                for (int i = 0; i < PokerModel.CardsToHold.Count; i++)
                {
                    if (PokerModel.CardsToHold[i] == 255)
                    {
                        PokerModel.CardsToHold[i] = Convert.ToByte(cardIndex);
                        PokerModel.CardsSuggestedToHold[cardIndex] = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < PokerModel.CardsToHold.Count; i++)
                {
                    if (PokerModel.CardsToHold[i] == cardIndex)
                    {
                        PokerModel.CardsToHold[i] = 255;
                        PokerModel.CardsSuggestedToHold[cardIndex] = false;
                    }
                }
            }
            // PrevBetIndex is -1 until a FirstHandNoWin snapshot exists. Matching the snapshot
            // again restores that bet, which is looked up in BetsPerGame by the current GameId.
            var equalCards = DataConverters.AreArraysEqual(PokerModel.PrevCardsSuggestedToHold, PokerModel.CardsSuggestedToHold, 5);
            if (equalCards && PokerModel.PrevBetIndex != -1)
            {
                CreditAndWinModel.PotentialBetIndex = PokerModel.PrevBetIndex;
                CreditAndWinModel.TotalBet = CreditAndWinModel.BetsPerGame[GameModel.GameId][CreditAndWinModel.PotentialBetIndex];
                TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
            }
            // 255 is the largest byte, so ascending order keeps held indexes first and empty slots
            // last.
            PokerModel.CardsToHold = PokerModel.CardsToHold.OrderBy(item => item).ToList();
            // The start button is enabled only while at least one slot is empty. With all five
            // cards held, it is disabled.
            EnableStartButton.Dispatch(PokerModel.CardsToHold.Exists(item => item == 255));
        }

        /// <summary>
        /// Highlights the suggested cards and plays a sound only when at least one is suggested. It
        /// then rebuilds CardsToHold as the suggested indexes in ascending order, padded with 255
        /// up to five entries. Example: flags [false,true,false,true,false] give [1,3,255,255,255].
        /// </summary>
        private void SetHoldingCards()
        {
            if (PokerModel.CardsSuggestedToHold.Any(item => item))
            {
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.SuggestedCards });
                _view.HoldCards(PokerModel.CardsSuggestedToHold);
            }
            PokerModel.CardsToHold = new List<byte>(5);
            for (int i = 0; i < PokerModel.CardsSuggestedToHold.Length; i++)
            {
                if (PokerModel.CardsSuggestedToHold[i])
                    PokerModel.CardsToHold.Add(Convert.ToByte(i));
            }
            if (PokerModel.CardsToHold.Count < 5)
            {
                while (PokerModel.CardsToHold.Count < 5)
                {
                    PokerModel.CardsToHold.Add(255);
                }
            }
        }

        private void OnGameStateChanged(IState state)
        {
            // Passes 0 to the host page in CanPlay, NoPlay, FirstHandNoWin, SecondHandNoWin and
            // the enum's zero value, and 1 in every other state.
            if (state.GameStateType == Enums.GameStates.CanPlay || state.GameStateType == default(Enums.GameStates) || state.GameStateType == Enums.GameStates.NoPlay
                || state.GameStateType == Enums.GameStates.FirstHandNoWin || state.GameStateType == Enums.GameStates.SecondHandNoWin)
                Application.ExternalCall("SendTotalBet", 0);
            else
                Application.ExternalCall("SendTotalBet", 1);

            // Entering CanPlay empties every hold slot and returns the cards to unclickable and
            // unframed.
            if (state.GameStateType == Enums.GameStates.CanPlay)
            {
                PokerModel.CardsToHold = new List<byte> { 255, 255, 255, 255, 255 };
                _view.EnableCards(false);
                _view.ClearHolding();
                _view.StopWinFrame();
            }

            if (state.GameStateType == Enums.GameStates.Cashing)
            {
                _view.EnableCards(false);
            }
        }

        /// <summary>
        /// A total at or below the previous total marks the flag and then clears it in the else
        /// branch, re-enabling card clicks. Example: 20 falling to 10 enables cards. A higher
        /// total, such as 10 rising to 20, drops every hold when the flag is clear: suggestion
        /// flags go false, cards go unclickable and all five slots become 255.
        /// </summary>
        private void OnTotalBetUpdated(int bet)
        {
            if (CreditAndWinModel.TotalBet <= CreditAndWinModel.PreviousTotalBet)
                _isInUpperBet = true;
            if (CreditAndWinModel.TotalBet > CreditAndWinModel.PreviousTotalBet)
            {
                if (!_isInUpperBet)
                {
                    _view.ClearHolding();
                    for (int i = 0; i < PokerModel.CardsSuggestedToHold.Length; i++)
                    {
                        PokerModel.CardsSuggestedToHold[i] = false;
                    }
                    _view.EnableCards(false);
                    PokerModel.CardsToHold = new List<byte>(5);
                    while (PokerModel.CardsToHold.Count < 5)
                    {
                        PokerModel.CardsToHold.Add(255);
                    }
                }
            }
            else
            {
                if (_isInUpperBet)
                {
                    _isInUpperBet = false;
                    _view.EnableCards(true);
                }
            }
        }

        private void OnFlipCard()
        {
            try
            {
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.FlipCard });
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
