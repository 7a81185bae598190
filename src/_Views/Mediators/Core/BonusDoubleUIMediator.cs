/*
 * Runs a short win presentation on the BonusDoubleUI screen whenever a bonus transition starts or
 * a bonus continues. Both signals lead to SetupBonus, which disables buttons, clones the
 * Multiplier object, plays the bonus-win sound and arms a three-second countdown. Update counts it
 * down every frame; when it expires, it switches the game to ShowRegularWin and destroys the
 * clone.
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

    public class BonusDoubleUIMediator : Mediator
    {
        /// <summary>
        /// Countdown length in seconds, also used to reset _bonusStartDelay after it expires.
        /// </summary>
        private const float BonusStartDelay = 3f;
        private BonusDoubleUI _view;
        /// <summary>
        /// Armed by SetupBonus and cleared by Update. Calling SetupBonus again while armed does not
        /// restart the remaining time.
        /// </summary>
        private bool _delayedBonusStart;
        private float _bonusStartDelay = BonusStartDelay;

        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }
        
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        
        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public BonusDoubleUI View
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
                StartBonusTransitionSignal.AddListener(OnStartBonusTransition);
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
                StartBonusTransitionSignal.RemoveListener(OnStartBonusTransition);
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
                this._bonusStartDelay -= Time.deltaTime;
                // Example: at 30 frames per second about 0.033 is subtracted each frame, so the
                // state change fires on the first frame after three seconds in total.
                if (_bonusStartDelay < 0)
                {
                    try
                    {
                        // Both fields are reset before the dispatch, so the countdown is ready for
                        // the next SetupBonus even if the dispatch throws.
                        _bonusStartDelay = BonusStartDelay;
                        _delayedBonusStart = false;
                        // The target state is always ShowRegularWin, with no check of the current
                        // game state.
                        ChangeGameStateSignal.Dispatch(GameStates.ShowRegularWin);

                        // Finds the copy made by InstantiateMultiplier through Unity's "(Clone)"
                        // name suffix.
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

        private void OnContinueBonus(GameStates state)
        {
            // Continuing a bonus takes the same path as starting a transition.
            SetupBonus();
        }

        private void OnStartBonusTransition()
        {
            SetupBonus();
        }

        private void InstantiateMultiplier()
        {
            // If no scene object named Multiplier exists, SetupBonus still arms the countdown and
            // plays the sound without any copy.
            GameObject missScatter = GameObject.Find("Multiplier");
            if (missScatter != null)
            {
                GameObject multiplier = Instantiate(missScatter);
                if (multiplier != null)
                {
                    multiplier.transform.position = new Vector3(2.28f, 0.8f, -5);
                    multiplier.GetComponent<ScatterPulse>().StartGlowing();
                }
            }
        }

        private void SetupBonus()
        {
            try
            {
                // Buttons are disabled here and not re-enabled in this class; the later state
                // change is the only follow-up it triggers.
                ButtonEnableSignal.Dispatch(false);
                // If the copy lacks ScatterPulse, the exception skips arming the countdown and
                // playing the sound, so no state change follows.
                InstantiateMultiplier();
                _delayedBonusStart = true;
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.BonusWin });
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
