/*
 * Opens and closes the settings dialog in response to ShowSettingsSignal and HideSettingsSignal.
 * It also gives the view two actions: dispatching MuteSignal and playing the black-button click
 * sound. The show and hide handlers catch exceptions and log them through the injected logger. The
 * two sound actions dispatch without a try/catch, so an exception there propagates to their
 * caller.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Dialogs;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Dialogs
{
    public class SettingsUIMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public SettingsUI View { set { _view = value; } }
        [Inject]
        public ShowSettingsSignal ShowSettingsSignal { get; set; }
        [Inject]
        public HideSettingsSignal HideSettingsSignal { get; set; }
        [Inject]
        public MuteSignal MuteSignal { get; set; }
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        protected SettingsUI _view;
        protected bool sound;

        public override void OnRegister()
        {
            try
            {
                ShowSettingsSignal.AddListener(OnShowSettings);
                // PopupUIMediator also dispatches HideSettingsSignal before it shows an error
                // popup, so this handler runs on that path too.
                HideSettingsSignal.AddListener(OnHideSettings);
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
                ShowSettingsSignal.RemoveListener(OnShowSettings);
                HideSettingsSignal.RemoveListener(OnHideSettings);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnShowSettings()
        {
            try
            {
                _view.Show();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnHideSettings()
        {
            try
            {
                _view.Hide();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnSoundLevelChanged(int level)
        {
            try
            {
                // Writes the level to the Unity console and changes no other state.
                if(level == 0)
                    Debug.Log("SoundLevel " + level);
                else
                    Debug.Log("SoundLevel " + level);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// The sound argument is not read. Each click dispatches MuteSignal with no payload, so the
        /// new mute state is decided by whatever handles that signal.
        /// </summary>
        public void SoundClicked(bool sound)
        {
            MuteSignal.Dispatch();
        }

        public void PlayButtonSound()
        {
            // Uses the same BlackButtonClick sound as the shop and pre-shop mediators.
            PlaySoundSignal.Dispatch(new Dtos.SoundDto() { SoundType = SoundTypes.BlackButtonClick });
        }
    }
}
