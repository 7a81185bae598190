/*
 * Starts a level from a menu button: a click dispatches StartTransitionSignal with the view's
 * GameId and LevelToLoad, then PlaySoundSignal with the opening sound. The button's enabled state
 * is driven from outside through ButtonEnableSignal. The view is kept in its own _view field
 * rather than the base class's buttonView, and OnRegister and OnRemove here do not call the base
 * versions.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.Signals;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;

namespace Assets.Scripts._Views.Mediators.Buttons
{
    public class MenuButtonUIMediator : ButtonUIMediator
    {
        #region Fields

        /// <summary>
        /// Set only by the View injection setter; every method here reads the view from this field.
        /// </summary>
        private MenuButtonUI _view;

        #endregion

        #region Injection

        [Inject]
        public StartTransitionSignal StartTransitionSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public MenuButtonUI View
        {
            set { _view = value; }
        }

        #endregion

        public override void OnRegister()
        {
            try
            {
                _view.Initialize();
                _view.ButtonClickedSignal.AddListener(OnMenuButtonClickedSignal);

                ButtonEnableSignal.AddListener(OnButtonEnableSignal);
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
                _view.ButtonClickedSignal.RemoveListener(OnMenuButtonClickedSignal);
                ButtonEnableSignal.RemoveListener(OnButtonEnableSignal);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnMenuButtonClickedSignal()
        {
            try
            {
                var startLevelDto = new StartLevelDto
                {
                    GameId = _view.GameId,
                    LevelName = _view.LevelToLoad
                };

                var soundDto = new SoundDto
                {
                    SoundType = SoundTypes.OpeningSound
                };

                // The transition is requested before the sound, so if it throws the sound is not
                // played.
                StartTransitionSignal.Dispatch(startLevelDto);
                PlaySoundSignal.Dispatch(soundDto);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnButtonEnableSignal(bool isEnabled)
        {
            // No try block here, so an exception from Enable propagates to the code dispatching
            // ButtonEnableSignal instead of being logged.
            _view.Enable(isEnabled);
        }
    }
}
