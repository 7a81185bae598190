/*
 * Runs the red/black double-up gamble screen: it shows and initializes the card view, reacts to
 * the player's colour pick, resolves the round, and hands off to cashout or to the next round. A
 * pick goes from OnRedBlackSelected either to a proposal signal, whose approval comes back through
 * OnRedBlackApproved, or straight to OnRedBlackApproved when a recall win is present. The outcome
 * comes from the _isWin flag captured when the screen is shown. Round endings and continuation are
 * not dispatched at once: OnRedBlackApproved raises a flag, and Update counts down before
 * dispatching the matching signal.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using System;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class RedBlackUIMediator : Mediator
    {
        /// <summary>
        /// Seconds to wait after a lost round, after a won final round, and after a won round with
        /// attempts left, before the matching signal is dispatched. Each is also the value its
        /// countdown is reset to.
        /// </summary>
        private const float RedBlackEndDelay = 1f;
        private const float RedBlackEndWithWinDelay = 1f;
        private const float RedBlackContinueDelay = 1f;

        RedBlackUI _view;
        /// <summary>
        /// Captured from RedBlackModel.PossibleWin when the screen opens and read later to decide
        /// the round's result. The selected colour plays no part in it.
        /// </summary>
        bool _isWin;

        /// <summary>
        /// Each pending flag pairs with the countdown below it. A flag is set in OnRedBlackApproved
        /// and cleared by Update once its countdown drops below zero.
        /// </summary>
        bool _delayedRedBlackEnd;
        float _redBlackEndDelay;
        bool _delayedRedBlackEndWithWin;
        float _redBlackEndWithWinDelay;
        bool _delayedRedBlackContinue;
        float _redBlackContinueDelay;
        /// <summary>
        /// Stored by OnRedBlackSelected and read by OnRedBlackApproved, so approval must follow a
        /// selection to act on the right card.
        /// </summary>
        int _selectedCard;

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public StopSoundSignal StopSoundSignal { get; set; }

        [Inject]
        public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public RedBlackModel RedBlackModel { get; set; }

        [Inject]
        public RedBlackSelectedSignal RedBlackSelectedSignal { get; set; }

        [Inject]
        public RedBlackStartSignal RedBlackStartSignal { get; set; }

        [Inject]
        public RedBlackEndNoWinSignal RedBlackEndNoWinSignal { get; set; }

        [Inject]
        public RedBlackEndWithWinSignal RedBlackEndWithWinSignal { get; set; }

        [Inject]
        public RedBlackGambleAttemptsSignal RedBlackGambleAttemptsSignal { get; set; }

        [Inject]
        public RedBlackCollectButtonEnableSignal RedBlackCollectButtonEnableSignal { get; set; }

        [Inject]
        public EnableDoubleUpButtonsSignal EnableDoubleUpButtonsSignal { get; set; }

        [Inject]
        public RedBlackProposeResultSignal RedBlackProposeResultSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public StartCashoutSignal StartCashoutSignal { get; set; }

        [Inject]
        public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }

        [Inject]
        public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }

        [Inject]
        public RedBlackIllegalBetSignal RedBlackIllegalBetSignal { get; set; }

        [Inject]
        public RedBlackApprovedSignal RedBlackApprovedSignal { get; set; }

        [Inject]
        public AutoPlaySignal AutoPlaySignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public RedBlackUI View
        {
            set { _view = value; }
        }
        private void Start()
        {
            _redBlackEndDelay = RedBlackEndDelay;
            _redBlackEndWithWinDelay = RedBlackEndWithWinDelay;
        }

        private void Update()
        {
            if (_delayedRedBlackEnd)
            {
                // Time.deltaTime is the number of seconds since the last frame. With a 1-second
                // delay at 60 fps, the test below first passes after about 60 frames.
                _redBlackEndDelay -= Time.deltaTime;

                if (_redBlackEndDelay < 0)
                {
                    try
                    {
                        // The flag is cleared and the timer reset before dispatching. This way a
                        // listener that throws does not make the signal fire again on every later
                        // frame.
                        _delayedRedBlackEnd = false;
                        _redBlackEndDelay = RedBlackEndDelay;
                        RedBlackEndNoWinSignal.Dispatch();
                    }
                    catch (Exception ex)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
                    }
                }
            }

            if (_delayedRedBlackEndWithWin)
            {
                _redBlackEndWithWinDelay -= Time.deltaTime;

                if (_redBlackEndWithWinDelay < 0)
                {
                    try
                    {
                        _delayedRedBlackEndWithWin = false;
                        _redBlackEndWithWinDelay = RedBlackEndWithWinDelay;
                        RedBlackEndWithWinSignal.Dispatch();
                    }
                    catch (Exception ex)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
                    }
                }
            }

            if (_delayedRedBlackContinue)
            {
                _redBlackContinueDelay -= Time.deltaTime;

                if (_redBlackContinueDelay < 0)
                {
                    try
                    {
                        _delayedRedBlackContinue = false;
                        _redBlackContinueDelay = RedBlackContinueDelay;
                        // When the continue wait ends, the collect button is re-enabled and
                        // RedBlackStartSignal is dispatched with false for the next pick. The
                        // double-up buttons were disabled when this wait was armed.
                        RedBlackCollectButtonEnableSignal.Dispatch(true);
                        RedBlackStartSignal.Dispatch(false);
                    }
                    catch (Exception ex)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
                    }
                }
            }
        }

        public override void OnRegister()
        {
            try
            {
                // Four handlers are added here and the same four are removed in OnRemove. A
                // handler added without a matching removal would go on being called after the
                // mediator is removed.
                ShowDoubleUpScreenSignal.AddListener(OnShowDoubleUpScreen);
                RedBlackSelectedSignal.AddListener(OnRedBlackSelected);
                RedBlackApprovedSignal.AddListener(OnRedBlackApproved);
                RedBlackIllegalBetSignal.AddListener(OnRedBlackIllegalBet);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                ShowDoubleUpScreenSignal.RemoveListener(OnShowDoubleUpScreen);
                RedBlackSelectedSignal.RemoveListener(OnRedBlackSelected);
                RedBlackApprovedSignal.RemoveListener(OnRedBlackApproved);
                RedBlackIllegalBetSignal.RemoveListener(OnRedBlackIllegalBet);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }


        void OnShowDoubleUpScreen(bool visible)
        {
            try
            {
                if (visible)
                {
                    // Any positive possible win marks the coming round as won; zero or less marks
                    // it as lost.
                    _isWin = RedBlackModel.PossibleWin > 0;
                    _view.Initialize(RedBlackModel.IsInitialStart, RedBlackModel.CardHistoyNumbers, RedBlackModel.CardHistoySigns,
                        RedBlackModel.CurrentGambleAttempt, RedBlackModel.PlayerCardSign, RedBlackModel.PlayerCardNumber,
                        RedBlackModel.LastPickedCardSign);
                    _view.FillWinningsScale();
                    _view.FillHistoryCards();
                    _view.StartSwitchingCards();
                    // Looping shuffle sound, stopped in OnRedBlackApproved or on an illegal bet.
                    PlaySoundSignal.Dispatch(new SoundDto() { SoundType = SoundTypes.CardsMove, Loop = true });
                }
                else
                {
                    // Hiding clears the recall marker; Show is still called below with false.
                    RedBlackModel.IsAfterRecall = false;
                }
                _view.Show(visible);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        void OnRedBlackSelected(int selectedCard)
        {
            try
            {
                _selectedCard = selectedCard;
                // A value of 1 plays the red sound; any other value plays the black sound.
                PlaySoundSignal.Dispatch(new SoundDto() { SoundType = selectedCard == 1 ? SoundTypes.RedCardSelected : SoundTypes.BlackCardSelected, Loop = false });
                // Shows the attempts left minus the limit difference. For example, 5 left with a
                // difference of 1 shows 4.
                RedBlackGambleAttemptsSignal.Dispatch(RedBlackModel.GambleAttemptsLeft - RedBlackModel.LimitDifference);
                RedBlackCollectButtonEnableSignal.Dispatch(false);
                // With no recall win, the result is proposed and the mediator waits for
                // RedBlackApprovedSignal or RedBlackIllegalBetSignal. With a recall win, the
                // proposal is skipped and the round resolves at once.
                if (RedBlackModel.RecallWin == 0)
                {
                    RedBlackProposeResultSignal.Dispatch();
                }
                else
                {
                    OnRedBlackApproved();
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }  
        }

        void OnRedBlackApproved()
        {
            try
            {
                RedBlackModel.LastPlayedCard = _selectedCard;
                _view.StopSwitchingCards(_selectedCard);
                StopSoundSignal.Dispatch(new SoundDto() { SoundType = SoundTypes.CardsMove });
                if (_isWin)
                {
                    _view.CurrentGambleAttempt++;
                    _view.FillWinningsScale();
                    PlaySoundSignal.Dispatch(new SoundDto() { SoundType = SoundTypes.RedBlackWin });

                    if (RedBlackModel.GambleAttemptsLeft == 0)
                    {
                        // No attempts left means this was the last double. The total win is
                        // doubled here (for example, 50 becomes 100), and the end-with-win signal
                        // follows after the delay.
                        CreditAndWinModel.SumWin *= 2;
                        _delayedRedBlackEndWithWin = true;
                    }
                    else
                    {
                        EnableDoubleUpButtonsSignal.Dispatch(false);
                        // The continue countdown is reset here because Start never seeds it.
                        _delayedRedBlackContinue = true;
                        _redBlackContinueDelay = RedBlackContinueDelay;
                        
                    }
                }
                else
                {
                    PlaySoundSignal.Dispatch(new SoundDto() { SoundType = SoundTypes.RedBlackLose });
                    // A lost round only schedules the no-win end; the win total is not changed
                    // here.
                    _delayedRedBlackEnd = true;
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        void OnRedBlackIllegalBet()
        {
                try
                {
                    GameModel.IsInDoubleUp = false;

                    // On the initial start, only cashout begins. Otherwise the screen is hidden,
                    // the card sound is stopped, the interface is switched with false, cashout
                    // starts, and then the keep-alive timer is reset.
                    if (RedBlackModel.IsInitialStart)
                    {
                        StartCashoutSignal.Dispatch();
                    }
                    else
                    {
                        ShowDoubleUpScreenSignal.Dispatch(false);
                        StopSoundSignal.Dispatch(new SoundDto() { SoundType = SoundTypes.CardsMove });
                        SwitchInterfaceSignal.Dispatch(false);
                        GameModel.IsInDoubleUp = false;
                        StartCashoutSignal.Dispatch();
                        ResetKeepAliveTimerSignal.Dispatch();
                    }
                }
                catch (Exception ex)
                {
                    UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
                }          
        }
    }
}
