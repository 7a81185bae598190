/*
 * Links the camera view to game signals. Requests to step up or down, to drop to the bottom, and
 * the start of the double-up or red/black screens all turn into view movement calls. Game state
 * changes decide whether stepping is allowed at all. The start of each movement is announced
 * through CameraStartedSignal with a position index. The view's own finished signal is passed on
 * as the global CameraFinishedSignal. Each handler logs exceptions instead of letting them reach
 * the dispatching signal.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class CameraUIMediator : Mediator
    {
        [Inject]
        public MoveCameraSignal MoveCameraSignal { get; set; }

        [Inject]
        public MoveCameraToBottomSignal MoveCameraToBottomSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public CameraStartedSignal CameraStartedSignal { get; set; }

        [Inject]
        public CameraFinishedSignal CameraFinishedSignal { get; set; }

        [Inject]
        public RedBlackStartSignal RedBlackStartSignal { get; set; }

        [Inject]
        public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        private CameraUI _view;

        [Inject]
        public CameraUI View
        {
            set { _view = value; }
        }

        public override void OnRegister()
        {
            try
            {
                MoveCameraSignal.AddListener(OnMoveCamera);
                MoveCameraToBottomSignal.AddListener(OnMoveCameraToBottom);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                RedBlackStartSignal.AddListener(OnRedBlackStart);
                ShowDoubleUpScreenSignal.AddListener(OnShowDoubleUpScreen);
                // This subscription is to the view's own signal, not an injected one. OnRemove
                // detaches it in the same way, so the view's finished events stop being relayed
                // once this mediator is removed.
                _view.CameraFinishedSignal.AddListener(OnCameraFinished);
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
                MoveCameraSignal.RemoveListener(OnMoveCamera);
                MoveCameraToBottomSignal.RemoveListener(OnMoveCameraToBottom);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                RedBlackStartSignal.RemoveListener(OnRedBlackStart);
                ShowDoubleUpScreenSignal.RemoveListener(OnShowDoubleUpScreen);
                _view.CameraFinishedSignal.RemoveListener(OnCameraFinished);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// Only showing the double-up screen moves the camera. Hiding it leaves the camera where it
        /// is.
        /// </summary>
        private void OnShowDoubleUpScreen(bool show)
        {
            try
            {
                if (show)
                    _view.MoveToBottom();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// The start flag is not consulted, so every red/black start sends the camera to the
        /// bottom.
        /// </summary>
        private void OnRedBlackStart(bool start)
        {
            try
            {
                _view.MoveToBottom();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnGameStateChanged(GameStates.IState state)
        {
            try
            {
                // Stepping is enabled only in CanPlay and ShowRegularWin. Every other state
                // disables it, and OnMoveCamera then returns early.
                _view.Enable(state.GameStateType == Enums.GameStates.CanPlay ||
                    state.GameStateType == Enums.GameStates.ShowRegularWin);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnMoveCamera(bool isUp)
        {
            try
            {
                Debug.Log("---------On Move Camera---------");
                // Both guards return before the sound is dispatched, so a rejected move is silent.
                // A request that arrives while the view is still moving is dropped, not queued.
                if (!_view.Enabled)
                    return;
                if (_view.Moving)
                    return;
                var soundDto = new SoundDto();
                soundDto.SoundType = SoundTypes.ChangeHelp;
                PlaySoundSignal.Dispatch(soundDto);
                _view.Move(isUp);
                // NextPositionIndex is read after Move has run, so listeners get the index as Move
                // left it.
                CameraStartedSignal.Dispatch(_view.NextPositionIndex);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
        
        /// <summary>
        /// Unlike OnMoveCamera, this path ignores Enabled and Moving and plays no sound. It also
        /// announces position 0 before the view starts moving.
        /// </summary>
        private void OnMoveCameraToBottom()
        {
            try
            {
                CameraStartedSignal.Dispatch(0);
                _view.MoveToBottom();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// Passes on the position reported by the view, unchanged.
        /// </summary>
        private void OnCameraFinished(int position)
        {
            try
            {
                CameraFinishedSignal.Dispatch(position);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
