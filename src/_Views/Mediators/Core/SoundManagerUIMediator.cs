/*
 * Routes sound requests from signals to the sound view. Play and stop requests pass their SoundDto
 * straight through, and entering Cashing or BonusWinCashing plays a one-shot ToCredit sound. The
 * mute signal cycles the view's volume level, plays a level-specific confirmation sound and
 * broadcasts the new level. Exit cleanup stops the main theme, and a disconnect from the web
 * channel stops every sound. All six subscriptions are made in OnRegister and undone in OnRemove.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class SoundManagerUIMediator : Mediator
    {
        [Inject]
        public SoundManagerUI View
        {
            set { _view = value; }
        }

        private SoundManagerUI _view;

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }
        [Inject]
        public StopSoundSignal StopSoundSignal { get; set; }
        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }
        [Inject]
        public MuteSignal MuteSignal { get; set; }
        [Inject]
        public CleanUpOnExitSignal CleanUpOnExitSignal { get; set; }
        [Inject]
        public SoundLevelChanged SoundLevelChanged { get; set; }
        [Inject]
        public WebChannelAGameSide WebChannelAGameSide { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void OnRegister()
        {
            try
            {
                PlaySoundSignal.AddListener(OnPlaySound);
                StopSoundSignal.AddListener(OnStopSound);
                CleanUpOnExitSignal.AddListener(OnCleanUp);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                MuteSignal.AddListener(OnMute);
                // The disconnect notice is a C# event, not a signal, so it is subscribed with +=
                // and detached with the matching -= in OnRemove.
                WebChannelAGameSide.OnDisconect += OnDisconect;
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
                PlaySoundSignal.RemoveListener(OnPlaySound);
                StopSoundSignal.RemoveListener(OnStopSound);
                CleanUpOnExitSignal.RemoveListener(OnCleanUp);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                MuteSignal.RemoveListener(OnMute);
                WebChannelAGameSide.OnDisconect -= OnDisconect;
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnPlaySound(SoundDto soundDto)
        {
            try
            {
                _view.PlaySound(soundDto);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnStopSound(SoundDto soundDto)
        {
            try
            {
                _view.StopSound(soundDto);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnGameStateChanged(GameStates.IState state)
        {
            try
            {
                if (state.GameStateType == Enums.GameStates.Cashing || state.GameStateType == Enums.GameStates.BonusWinCashing)
                {
                    // Loop is false, so the ToCredit sound plays once on each entry into either
                    // cashing state.
                    _view.PlaySound(new SoundDto { SoundType = SoundTypes.ToCredit, Loop = false });
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnMute()
        {
            try
            {
                // The level returned by ChangeVolumeLevel selects the confirmation sound and is
                // also the value that gets broadcast.
                var newSoundLevel = _view.ChangeVolumeLevel();

                // A level of 0 plays no confirmation sound, but the level is still dispatched
                // below.
                if (newSoundLevel != 0)
                {
                    // The sound is looked up by name, e.g. level 2 becomes the SoundTypes member
                    // ChangeSound2. If no member has that name, Enum.Parse throws, the exception
                    // is logged and SoundLevelChanged is not dispatched.
                    var soundDto = new SoundDto
                    {
                        SoundType = (SoundTypes) Enum.Parse(typeof (SoundTypes), "ChangeSound" + newSoundLevel)
                    };
                    _view.PlaySound(soundDto);
                }

                SoundLevelChanged.Dispatch(newSoundLevel);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnCleanUp()
        {
            try
            {
                _view.StopMainTheme();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnDisconect(string reason)
        {
            // The disconnect reason is not used; any disconnect silences everything the view is
            // playing.
            _view.StopAllSounds();
        }
    }
}
