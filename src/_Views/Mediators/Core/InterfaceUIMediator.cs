/*
 * Shows either the main interface or the double-up interface by moving each panel between its
 * saved position and a parking spot at x = 100. A switch signal chooses which panel is up. Camera
 * signals hide the double-up panel while the camera moves, and bring it back only when the camera
 * reaches position 0 during double up with the interface switched. Start records the original
 * positions that every restore uses.
 */
namespace Assets.Scripts._Views.Mediators.Core
{
    using System;
    using _Controllers.Signals;
    using _Models;
    using _Views.UIs.Core;
    using Enums;
    using GameStates;
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using Utilities;
    public class InterfaceUIMediator : Mediator
    {
        private InterfaceUI _view;
        private GameObject _interfaceMain;
        private Vector3 _interfaceMainPosition;
        private GameObject _interfaceDoubleUp;
        private Vector3 _interfaceDoubleUpPosition;
        /// <summary>
        /// Last value from SwitchInterfaceSignal; OnCameraFinished restores the double-up panel
        /// only while this is true.
        /// </summary>
        private bool _interfaceSwitched;
        /// <summary>
        /// Target of the most recently started camera move; OnSwitchInterface shows the double-up
        /// panel at once only when this is 0.
        /// </summary>
        private int _nextCameraPositionIndex;
        GameObject _exitButton;
        Vector3 _exitPosition;

        #region Injections

        [Inject]
        public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }

        [Inject]
        public CameraStartedSignal CameraStartedSignal { get; set; }

        [Inject]
        public CameraFinishedSignal CameraFinishedSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public InterfaceUI View
        {
            set { this._view = value; }
        }

        #endregion

        /// <summary>
        /// Looks up the exit button and the two interface panels, records their positions, and
        /// parks the double-up panel so that only the main interface shows at first.
        /// </summary>
        private void Start()
        {
            try
            {
                GameObject exitButton = GameObject.Find("ExitButton");
                if (exitButton != null)
                {
                    _exitButton = exitButton.gameObject;
                }
                if (_exitButton != null)
                {
                    _exitPosition = _exitButton.transform.position;
                }
                this._interfaceSwitched = false;
                // Panels are found by exact name among the children of this object's parent.
                Transform tempTrans = this.transform.parent.FindChild("InterfaceMain");
                if (tempTrans != null)
                {
                    this._interfaceMain = tempTrans.gameObject;
                }

                tempTrans = this.transform.parent.FindChild("InterfaceDoubleUp");
                if (tempTrans)
                {
                    this._interfaceDoubleUp = tempTrans.gameObject;
                }
                
                
                //Interface off screen
                this._interfaceMainPosition = this._interfaceMain.transform.position;
                this._interfaceDoubleUpPosition = this._interfaceDoubleUp.transform.position;
                // x = 100 is the off-screen parking position used throughout.
                this._interfaceDoubleUp.transform.position = new Vector3(100.0f, 0.0f, 0.0f);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnRegister()
        {
            try
            {
                this.SwitchInterfaceSignal.AddListener(this.OnSwitchInterface);
                this.CameraStartedSignal.AddListener(this.OnCameraStarted);
                this.CameraFinishedSignal.AddListener(this.OnCameraFinished);
                this.GameStateChangedSignal.AddListener(this.OnGameStateChanged);
                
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
                this.SwitchInterfaceSignal.RemoveListener(this.OnSwitchInterface);
                this.CameraStartedSignal.RemoveListener(this.OnCameraStarted);
                this.CameraFinishedSignal.RemoveListener(this.OnCameraFinished);
                this.GameStateChangedSignal.RemoveListener(this.OnGameStateChanged);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnGameStateChanged(IState state)
        {
        }

        /// <summary>
        /// Any camera move hides the double-up panel, whatever its target.
        /// </summary>
        private void OnCameraStarted(int nextCameraPositionIndex)
        {
            try
            {
                this._nextCameraPositionIndex = nextCameraPositionIndex;
                this._interfaceDoubleUp.transform.position = new Vector3(100.0f, 0.0f, 0.0f);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnCameraFinished(int positionIndex)
        {
            try
            {
                // Example: in double up with the interface switched, a move to position 1 hides
                // the panel, and a later finish at position 0 puts it back.
                if (positionIndex == 0)
                {
                    if (this.GameModel.IsInDoubleUp && this._interfaceSwitched == true)
                    {
                        this._interfaceDoubleUp.transform.position = this._interfaceDoubleUpPosition;
                    }
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnSwitchInterface(bool visible)
        {
            try
            {
                this._interfaceSwitched = visible;
                // Showing double up parks the main panel. The double-up panel appears now only if
                // the camera's last target was 0; otherwise it waits for a camera finish at
                // position 0.
                if (visible)
                {
                    this._interfaceMain.transform.position = new Vector3(100.0f, 0.0f, 0.0f);

                    if (this._nextCameraPositionIndex == 0)
                    {
                        this._interfaceDoubleUp.transform.position = this._interfaceDoubleUpPosition;
                    }
                }
                else
                {
                    // Switching back restores the main panel and parks the double-up panel.
                    this._interfaceMain.transform.position = this._interfaceMainPosition;
                    this._interfaceDoubleUp.transform.position = new Vector3(100.0f, 0.0f, 0.0f);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
