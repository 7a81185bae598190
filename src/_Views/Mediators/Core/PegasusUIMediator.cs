/*
 * Runs the Pegasus bonus transition. On the start signal it plays the Pegasus sound, dispatches
 * HidePegasusSignal, builds Pegasus objects from GameModel.SymbolMatrix, shows the localized info
 * message and arms a 3-second countdown. Update dispatches a change to CanPlay when that countdown
 * expires. On the exit signal it hides Pegasus again and moves either to ShowRegularWin with the
 * info and double-up messages or to CanPlay with an end-game signal. The choice depends on the
 * free-game win, and the Pegasus objects are cleared afterwards.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core 
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class PegasusUIMediator : Mediator
    {
        /// <summary>
        /// The countdown starts full and is reset to 3 seconds after each expiry, so every
        /// transition waits the full delay.
        /// </summary>
        private const float BonusStartDelay = 3.0f;
        private PegasusUI _view;
        private bool _delayedBonusStart;
        private float _bonusStartDelay = BonusStartDelay;

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }

        [Inject]
        public ExitBonusTransitionSignal ExitBonusTransitionSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public ShowInfoLineSignal ShowInfoLineSignal { get; set; }

        [Inject]
        public ShowDoubleUpInfoMessageSignal ShowDoubleUpInfoMessageSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        [Inject]
        public ShowInfoLineMessageSignal ShowInfoLineMessageSignal { get; set; }

        [Inject]
        public HidePegasusSignal HidePegasusSignal { get; set; }

        [Inject]
        public PegasusUI View
        {
            set { _view = value; }
        }

        public override void OnRegister()
        {
            try
            {
                StartBonusTransitionSignal.AddListener(OnStartBonusTransition);
                ExitBonusTransitionSignal.AddListener(OnExitBonusTransition);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                StartBonusTransitionSignal.RemoveListener(OnStartBonusTransition);
                ExitBonusTransitionSignal.RemoveListener(OnExitBonusTransition);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnStartBonusTransition()
        {
            try
            {
                // The flag is set first, so if a later step throws, the countdown still runs and
                // CanPlay is still dispatched.
                _delayedBonusStart = true;
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.PegasusBonus});
                HidePegasusSignal.Dispatch();
                // The view builds the Pegasus objects from the current symbol matrix;
                // OnExitBonusTransition clears them.
                _view.CreatePegasus(GameModel.SymbolMatrix);
                ShowInfoLineMessageSignal.Dispatch(SmartLocalization.LanguageManager.Instance.GetTextValue(Strings.PegasusInfo));
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnExitBonusTransition()
        {
            try
            {
                HidePegasusSignal.Dispatch();
                // A FreeGameWin of 0 or less ends the game straight away; any positive amount goes
                // on to the regular win display.
                if (CreditAndWinModel.FreeGameWin > 0)
                {
                    ChangeGameStateSignal.Dispatch(GameStates.ShowRegularWin);
                    ShowInfoLineSignal.Dispatch();
                    ShowDoubleUpInfoMessageSignal.Dispatch();
                }
                else
                {
                    ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                    EndGameSignal.Dispatch();
                }
                // Cleared after the state dispatches; if one of them throws, the catch skips this
                // clear.
                _view.ClearPegasus();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void Update()
        {
            if (_delayedBonusStart)
            {
                // Example: with frames of 0.02 seconds, the countdown passes below zero after
                // about 151 frames, and CanPlay is then dispatched once.
                _bonusStartDelay -= Time.deltaTime;
                if (_bonusStartDelay < 0.0f)
                {
                    try
                    {
                        _bonusStartDelay = BonusStartDelay;
                        _delayedBonusStart = false;
                        ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                    }
                    catch (Exception exception)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
                    }
                }
            }
        }
    }
}
