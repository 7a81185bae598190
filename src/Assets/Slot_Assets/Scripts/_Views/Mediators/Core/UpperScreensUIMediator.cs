/*
 * Links the upper-screens view to camera movement. Once registered, every MoveCameraSignal plays
 * the ChangeHelp sound through PlaySoundSignal and then tells the view to change screen. The
 * listener is added in OnRegister and removed in OnRemove, and a failure in either is logged
 * rather than thrown.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Slot_Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;

namespace Assets.Slot_Assets.Scripts._Views.Mediators.Core
{
    public class UpperScreensUIMediator : Mediator
    {
        [Inject]
        public UpperScreensUI View
        {
            set { _view = value; }
        }

        [Inject]
        public MoveCameraSignal MoveCameraSignal { get; set; }
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        private UpperScreensUI _view;

        public override void OnRegister()
        {
            try
            {
                MoveCameraSignal.AddListener(OnCameraMove);
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                MoveCameraSignal.RemoveListener(OnCameraMove);
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// The isUp flag is not read, so an upward and a downward move produce the same sound and
        /// the same ChangeScreen call.
        /// </summary>
        private void OnCameraMove(bool isUp)
        {
            var soundDto = new SoundDto
            {
                SoundType = SoundTypes.ChangeHelp
            };
            PlaySoundSignal.Dispatch(soundDto);
            _view.ChangeScreen();
        }
    }
}
