/*
 * Runs autoplay: when a round can continue it waits one or two seconds, then dispatches the
 * current game state's start or to-credit behavior in place of a press. OnGameStateChanged keeps
 * the latest state type and behaviors and arms the timer, OnContinueAutoPlay arms it again, and
 * Update counts it down and fires once per arming. AutoPlaySignal sets the view's IsPlaying flag,
 * which gates the automatic steps, while OnAutoPlayStarted acts at once without waiting.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts.Utilities;
using UnityEngine;

// ReSharper disable RedundantUsingDirective
using System;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

// ReSharper restore RedundantUsingDirective

namespace Assets.Scripts._Views.Mediators.Core
{
    public class AutoPlayerUIMediator : Mediator
    {
        /// <summary>
        /// Delay used when SumWin is zero or less; the long delay is used when SumWin is above
        /// zero.
        /// </summary>
        private const float ExecuteStartDelayShort = 1f;
        private const float ExecuteStartDelayLong = 2f;
        private AutoPlayerUI _view;
        /// <summary>
        /// Seconds left before Update acts; Start sets it to the short delay so it has a value
        /// before the first state change.
        /// </summary>
        private float _executeDelay;
        /// <summary>
        /// Arms Update; cleared after one execution so each arming dispatches at most one behavior.
        /// </summary>
        private bool _startExecution;
        private Signal _startBehavior;
        private Signal _toCreditBehavior;
        private Enums.GameStates _currentGameState;

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }
        [Inject]
        public AutoPlaySignal AutoPlaySignal { get; set; }
        [Inject]
        public AutoPlayStartedSignal AutoPlayStartedSignal { get; set; }
        [Inject]
        public ContinueAutoPlay ContinueAutoPlay { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public AutoPlayerUI View
        {
            set { _view = value; }
        }

        public override void OnRegister()
        {
            try
            {
                AutoPlaySignal.AddListener(OnAutoPlay);
                AutoPlayStartedSignal.AddListener(OnAutoPlayStarted);
                ContinueAutoPlay.AddListener(OnContinueAutoPlay);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                AutoPlaySignal.RemoveListener(OnAutoPlay);
                AutoPlayStartedSignal.RemoveListener(OnAutoPlayStarted);
                ContinueAutoPlay.RemoveListener(OnContinueAutoPlay);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void Start()
        {
            _executeDelay = ExecuteStartDelayShort;
        }

        private void Update()
        {
            // The countdown pauses, without resetting, while quitting, in an error or when
            // autoplay is off.
            if (_startExecution && !GameModel.IsQuitting && !GameModel.IsInError && _view.IsPlaying)
            {
                _executeDelay -= UnityEngine.Time.deltaTime;
                if (_executeDelay <= 0)
                {
                    try
                    {
                        // Credit below the total bet outside gratis play stops autoplay, e.g.
                        // credit 3 with a total bet of 5.
                        if (CreditAndWinModel.CurrentCredit < CreditAndWinModel.TotalBet && !CreditAndWinModel.IsGratis)
                        {
                            StopAutoPlaySignal.Dispatch();
                        }
                        // States that start a new round use the start behavior, win states use the
                        // to-credit behavior, and any other state dispatches nothing.
                        if ((_currentGameState == Enums.GameStates.CanPlay)
                            || (_currentGameState == Enums.GameStates.ShowRegularWin)
                            || (_currentGameState == Enums.GameStates.FirstHandNoWin)
                            || (_currentGameState == Enums.GameStates.SecondHandNoWin))
                        {
                            if (_startBehavior != null)
                            {
                                _startBehavior.Dispatch();
                            }
                        }
                        else if ((_currentGameState == Enums.GameStates.FirstHandAllWin)
                            || (_currentGameState == Enums.GameStates.FirstHandWin)
                            || (_currentGameState == Enums.GameStates.SecondHandWin))
                        {
                            if (_toCreditBehavior != null)
                            {
                                _toCreditBehavior.Dispatch();
                            }
                        }

                        // Cleared only at the end of the try, so if a dispatch throws the flag
                        // stays set and the block runs again next frame.
                        _startExecution = false;
                    }
                    catch (Exception ex)
                    {
                        UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
                    }
                }
            }
        }

        private void OnAutoPlay(bool play)
        {
            _view.IsPlaying = play;
        }

        private void OnAutoPlayStarted()
        {
            try
            {
                // While playing, the same state lists as Update choose the behavior but with no
                // delay; when not playing, only ShowRegularWin is acted on, through the start
                // behavior.
                if (_view.IsPlaying)
                {
                    if ((_currentGameState == Enums.GameStates.CanPlay)
                        || (_currentGameState == Enums.GameStates.FirstHandNoWin)
                        || (_currentGameState == Enums.GameStates.SecondHandNoWin)
                        || (_currentGameState == Enums.GameStates.ShowRegularWin))
                    {
                        if (_startBehavior != null)
                        {
                            _startBehavior.Dispatch();
                        }
                    }
                    else if ((_currentGameState == Enums.GameStates.FirstHandAllWin)
                        || (_currentGameState == Enums.GameStates.FirstHandWin)
                        || (_currentGameState == Enums.GameStates.SecondHandWin))
                    {
                        if (_toCreditBehavior != null)
                        {
                            _toCreditBehavior.Dispatch();
                        }
                    }
                }
                else if (_currentGameState == Enums.GameStates.ShowRegularWin && _startBehavior != null)
                {
                    _startBehavior.Dispatch();
                }

            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnContinueAutoPlay()
        {
            if (_view.IsPlaying)
            {
                _startExecution = true;
                // Example: SumWin 40 gives a two second wait, SumWin 0 one second.
                _executeDelay = CreditAndWinModel.SumWin > 0 ? ExecuteStartDelayLong 
                    : ExecuteStartDelayShort;
            }
        }

        private void OnGameStateChanged(IState state)
        {
            try
            {
                // Behaviors and state type are stored before the playing check, so Update and
                // OnAutoPlayStarted use the latest state's values even when autoplay is off.
                _startBehavior = state.StartBehavior;
                _toCreditBehavior = state.ToCreditBehavior;
                _currentGameState = state.GameStateType;
                if (_view.IsPlaying)
                {
                    // NoPlay with credit below the total bet ends autoplay, e.g. credit 2 with a
                    // total bet of 10.
                    if (state.GameStateType == Enums.GameStates.NoPlay && CreditAndWinModel.CurrentCredit < CreditAndWinModel.TotalBet)
                    {
                        StopAutoPlaySignal.Dispatch();
                    }
                    // ShowRegularWin is not listed, so after a regular win Update acts only once
                    // OnContinueAutoPlay arms it.
                    if (state.GameStateType == Enums.GameStates.CanPlay
                        || state.GameStateType == Enums.GameStates.FirstHandWin
                        || state.GameStateType == Enums.GameStates.FirstHandNoWin
                        || state.GameStateType == Enums.GameStates.FirstHandAllWin
                        || state.GameStateType == Enums.GameStates.SecondHandWin
                        || state.GameStateType == Enums.GameStates.SecondHandNoWin)
                    {
                        _startExecution = true;
                    }
                    // The delay is reset on every state change while playing, including states
                    // that do not arm execution.
                    _executeDelay = CreditAndWinModel.SumWin > 0 ? ExecuteStartDelayLong 
                        : ExecuteStartDelayShort;
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

    }
}
