/*
 * Mediates the "no" answer of the exit prompt: a click plays the black-button click sound, clears
 * the quitting flag on GameModel and asks for the current game state again. The view arrives by
 * injection through View, is initialised and wired in OnRegister, and is unwired in OnRemove.
 * Every handler logs and swallows its exceptions.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;

namespace Assets.Scripts._Views.Mediators.Buttons
{
    public class ExitNoButtonUIMediator : ButtonUIMediator
    {
        #region Inject

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject] public ExitNoButtonUI View
        {
            set { buttonView = value; }
        }

        #endregion

        public override void OnRegister()
        {
            try
            {
                buttonView.Initialize();
                buttonView.ButtonClickedSignal.AddListener(OnButtonClicked);

                base.OnRegister();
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
                buttonView.ButtonClickedSignal.RemoveListener(OnButtonClicked);

                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        public void OnButtonClicked()
        {
            try
            {
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.BlackButtonClick });
                // The flag is cleared before the dispatch so nothing reacting to it still sees a
                // quit in progress; the state handlers of the Help, Settings and Shop mediators
                // return early while it is set.
                GameModel.IsQuitting = false;
                ChangeGameStateSignal.Dispatch(GameModel.CurrentGameState);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
