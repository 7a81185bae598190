/*
 * Mediates a mute button: a click dispatches MuteSignal, game state changes enable or disable the
 * button, and sound level changes push the new level into the view. OnRegister subscribes three
 * handlers and OnRemove unsubscribes the same three, so the two must stay paired. Each handler
 * catches and logs its own exceptions instead of letting them reach the signal that called it.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;

// ReSharper disable RedundantUsingDirective
using System;
using UnityEngine;
using Assets.Scripts._Views.UIs;
using Assets.Scripts._Views.UIs.Core;

// ReSharper restore RedundantUsingDirective

namespace Assets.Scripts._Views.Mediators.Buttons
{
    public class SoundButtonUIMediator : ButtonUIMediator
    {
        [Inject]
        public MuteSignal MuteSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public SoundLevelChanged SoundLevelChanged { get; set; }

        /// <summary>
        /// Injection fills the shared buttonView field, which is why OnSoundLevelChanged can cast
        /// it back to SoundButtonUI.
        /// </summary>
        [Inject]
        public SoundButtonUI View
        {
            set { buttonView = value; }
        }

        public override void OnRegister()
        {
            try
            {
                // The view is initialized before any listener is attached; if a step throws, the
                // later listeners stay unattached and the error is only logged.
                buttonView.Initialize();
                buttonView.ButtonClickedSignal.AddListener(OnButtonClicked);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                SoundLevelChanged.AddListener(OnSoundLevelChanged);
                base.OnRegister();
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
                buttonView.ButtonClickedSignal.RemoveListener(OnButtonClicked);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                SoundLevelChanged.RemoveListener(OnSoundLevelChanged);
                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnGameStateChanged(IState state)
        {
            try
            {
                // The button is enabled in every game state except Initialization.
                buttonView.Enable(state.GameStateType != Enums.GameStates.Initialization);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnSoundLevelChanged(int level)
        {
            try
            {
                ((SoundButtonUI)buttonView).ChangeValue(level);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnButtonClicked()
        {
            try
            {
                // The click only raises the signal; this mediator changes the view's level only
                // when SoundLevelChanged arrives.
                MuteSignal.Dispatch();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnButtonEnableSignal(bool isEnabled)
        {

        }
    }
}
