/*
 * Reacts to ShowScatterSignal for the BonusDoubleJockerUI screen and decides how play continues.
 * With no regular win, it moves on at once: to bonus exit if the state is
 * BonusFinishedWithScatterWin, otherwise to the can-play state. With a regular win, it disables
 * buttons, shows the free-game or summed win, clones the Multiplier object, plays the bonus-win
 * sound and arms a three-second countdown. Update runs that countdown every frame; when it
 * expires, it takes the same exit-or-continue branch and destroys the clone.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Mechanics.Animations;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class BonusDoubleJockerUIMediator : Mediator
    {
        /// <summary>
        /// Countdown length in seconds; _bonusStartDelay is reset to it each time the countdown
        /// expires.
        /// </summary>
        private const float BonusStartDelay = 3f;
        private BonusDoubleJockerUI _view;
        /// <summary>
        /// Set by OnShowScatter on a regular win and cleared by Update when the countdown ends.
        /// While it is true, Update subtracts frame time.
        /// </summary>
        private bool _delayedBonusStart;
        /// <summary>
        /// Seconds left before Update continues play. It can go slightly negative for one frame
        /// before being reset.
        /// </summary>
        private float _bonusStartDelay = BonusStartDelay;

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }

        [Inject]
        public PrepareBonusExitSignal PrepareBonusExitSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public BonusDoubleJockerUI View
        {
            set
            {
                _view = value;
            }
        }

        [Inject]
        public ContinueBonusSignal ContinueBonusSignal { get; set; }

        public override void OnRegister()
        {
            try
            {
                ContinueBonusSignal.AddListener(OnContinueBonus);
                ShowScatterSignal.AddListener(OnShowScatter);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                ContinueBonusSignal.RemoveListener(OnContinueBonus);
                ShowScatterSignal.RemoveListener(OnShowScatter);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnContinueBonus(GameStates obj)
        {
           
        }

        private void OnShowScatter()
        {
            try
            {
                // A RegularWin of exactly zero skips the win display and countdown. The branch
                // taken here matches the one Update takes later, just without the delay.
                if (CreditAndWinModel.RegularWin == 0)
                {
                    if (GameModel.CurrentGameState == GameStates.BonusFinishedWithScatterWin)
                    {
                        PrepareBonusExitSignal.Dispatch();
                    }
                    else
                    {
                        ChangeStateToCanPlaySignal.Dispatch();
                    }
                }
                else
                {
                    ButtonEnableSignal.Dispatch(false);
                    // During free games (IsGratis) the free-game total is shown; otherwise the
                    // summed win is shown.
                    WinUpdatedSignal.Dispatch(CreditAndWinModel.IsGratis ? CreditAndWinModel.FreeGameWin : CreditAndWinModel.SumWin);
                    InstantiateMultiplier();
                    _delayedBonusStart = true;
                    PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.BonusWin });
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void Update()
        {
            if (_delayedBonusStart)
            {
                _bonusStartDelay -= Time.deltaTime;
                // Example: at 60 frames per second each frame removes about 0.0167, so this branch
                // runs on the first frame after three seconds have passed.
                if (_bonusStartDelay < 0)
                {
                    try
                    {
                        // Both fields are reset before anything that could throw, so a later
                        // OnShowScatter always starts a fresh three-second wait.
                        _bonusStartDelay = BonusStartDelay;
                        _delayedBonusStart = false;

                        // The game state is read when the countdown ends, not when the scatter was
                        // shown, so a state change during the wait selects the other branch.
                        if (GameModel.CurrentGameState == GameStates.BonusFinishedWithScatterWin)
                        {
                            PrepareBonusExitSignal.Dispatch();
                        }
                        else
                        {
                            ChangeStateToCanPlaySignal.Dispatch();
                        }

                        // Finds the copy made by InstantiateMultiplier through the "(Clone)"
                        // suffix Unity adds to instantiated objects. If there is no copy, nothing
                        // is destroyed.
                        var multiplier = GameObject.Find("Multiplier(Clone)");
                        if (multiplier != null)
                        {
                            Destroy(multiplier);
                        }
                    }
                    catch (Exception e)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
                    }
                }
            }
        }

        private void InstantiateMultiplier()
        {
            // The scene object named Multiplier serves as the template. If it is absent, no copy
            // is made and the lookup in Update finds nothing.
            GameObject missScatter = GameObject.Find("Multiplier");
            if (missScatter != null)
            {
                GameObject multiplier = Instantiate(missScatter);
                if (multiplier != null)
                {
                    multiplier.transform.position = new Vector3(2.28f, 0.8f, -5);
                    // If the copy has no ScatterPulse, the exception reaches OnShowScatter's
                    // handler after buttons were disabled and the win shown, but before the
                    // countdown is armed.
                    multiplier.GetComponent<ScatterPulse>().StartGlowing();
                }
            }
        }
    }
}
