/*
 * Drives the exit button, which works in two steps depending on where the camera is.
 * CameraFinishedSignal records in Communication.cameraInPlace whether the camera ended at position
 * 0. A click with the camera in place hides any ResolutionPopup, plays a sound, marks GameModel as
 * quitting, dispatches ButtonEnableSignal with false and stops auto-play. A click with the camera
 * elsewhere plays the same sound and moves the camera to the bottom instead. Game-state changes
 * enable the button in idle and non-winning states, and on registration the button is placed
 * horizontally according to the screen aspect ratio.
 */
namespace Assets.Scripts._Views.Mediators.Buttons
{
    using System;

    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts._Models;
    using Assets.Scripts._Views.Signals;
    using Assets.Scripts._Views.UIs.Buttons;
    using Assets.Scripts.Dtos;
    using Assets.Scripts.Enums;
    using Assets.Scripts.GameStates;
    using Assets.Scripts.Utilities;

    using strange.extensions.mediation.impl;

    using UnityEngine;

    public class ExitButtonUIMediator : ButtonUIMediator
    {
        #region Properties and Fields

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public ExitButtonUI View
        {
            set
            {
                this.buttonView = value;
            }
        }

        [Inject]
        public CameraFinishedSignal CameraFinishedSignal { get; set; }

        [Inject]
        public MoveCameraToBottomSignal MoveCameraToBottomSignal { get; set; }
        
        #endregion
        
        #region Public, specifically defined

        public override void OnRegister()
        {
            try
            {
                this.buttonView.Initialize();

                // Replaces the view's ButtonClickedSignal with a new instance before subscribing,
                // so this mediator's listener is the only one on the new signal.
                this.buttonView.ButtonClickedSignal = new ButtonClickedSignal();
                this.buttonView.ButtonClickedSignal.AddListener(this.OnButtonClicked);
                this.GameStateChangedSignal.AddListener(this.OnGameStateChanged);

                base.OnRegister();

                // Changes only the x of the local position and keeps y and z, using a fixed value
                // for each of the five listed ratios. Any other ratio leaves the position
                // unchanged.
                if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._9_16)
                {
                    this.transform.localPosition = new Vector3(647, this.transform.localPosition.y,
                        this.transform.localPosition.z);
                    }
                    else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._10_16)
                    {
                        this.transform.localPosition = new Vector3(580, this.transform.localPosition.y,
                            this.transform.localPosition.z);
                        }
                        else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._9_15)
                        {
                            this.transform.localPosition = new Vector3(606, this.transform.localPosition.y,
                                this.transform.localPosition.z);
                            }
                            else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._10_15)
                            {
                                this.transform.localPosition = new Vector3(542, this.transform.localPosition.y,
                                    this.transform.localPosition.z);
                                }
                                else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._3_4)
                                {
                                    this.transform.localPosition = new Vector3(477, this.transform.localPosition.y,
                                        this.transform.localPosition.z);
                                    }


                // Subscribed after base.OnRegister and the positioning, so an exception in either
                // skips this subscription and cameraInPlace is never updated by this mediator.
                this.CameraFinishedSignal.AddListener(this.OnCameraFinished);
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Removes the three listeners added in OnRegister before the base removes
        /// ButtonEnableSignal.
        /// </summary>
        public override void OnRemove()
        {
            try
            {
                this.buttonView.ButtonClickedSignal.RemoveListener(this.OnButtonClicked);
                this.GameStateChangedSignal.RemoveListener(this.OnGameStateChanged);
                this.CameraFinishedSignal.RemoveListener(this.OnCameraFinished);

                base.OnRemove();
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only position index 0 counts as the camera being in place. Any other index sets the flag
        /// false, so the next click moves the camera instead of quitting.
        /// </summary>
        private void OnCameraFinished(int positionIndex)
        {
            try
            {
                if (positionIndex == 0)
                {
                    Communication.cameraInPlace = true;
                }
                else
                {

                    Communication.cameraInPlace = false;
                }
                    

               
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }

        }
        private void OnButtonClicked()
        {
            try
            {
                // Both branches play the AutoOn sound; only the in-place branch starts quitting.
                if (Communication.cameraInPlace)
                {
                    Debug.Log("ExitButtonClicked");

                    // GameObject.Find searches active objects by name and returns null when none
                    // matches, so a missing or already hidden popup is skipped.
                    var resolutionPopup = GameObject.Find("ResolutionPopup");
                    if (resolutionPopup != null)
                    {
                        resolutionPopup.SetActive(false);
                    }
                    
                    this.PlaySoundSignal.Dispatch(new SoundDto() {SoundType = SoundTypes.AutoOn});

                    // IsQuitting is set before ButtonEnableSignal is dispatched because the base
                    // handler lets a disable through during auto-play only while IsInError or
                    // IsQuitting is true. Example: with auto-play on, the false dispatch below
                    // disables the buttons only because this flag is already set.
                    this.GameModel.IsQuitting = true;
                    this.ButtonEnableSignal.Dispatch(false);
                    this.StopAutoPlaySignal.Dispatch();
                }
                else
                {
                    this.PlaySoundSignal.Dispatch(new SoundDto() { SoundType = SoundTypes.AutoOn });
                    // Only a later CameraFinishedSignal with index 0 lets the next click take the
                    // quitting branch.
                    this.MoveCameraToBottomSignal.Dispatch();
                }
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// CanPlay enables the button only when neither gratis nor bonus is active. The enum's
        /// default value, NoPlay, FirstHandNoWin and SecondHandNoWin enable it whatever those flags
        /// are, and every other state disables it. Example: CanPlay with IsGratis true disables the
        /// button, while NoPlay with IsGratis true enables it.
        /// </summary>
        private void OnGameStateChanged(IState state)
        {
            try
            {
                this.buttonView.Enable((state.GameStateType == GameStates.CanPlay && 
                                                        !this.CreditAndWinModel.IsGratis && 
                                                        !this.CreditAndWinModel.IsBonus) ||
                                    (state.GameStateType == default(GameStates) ||
                                     state.GameStateType == GameStates.NoPlay ||
                                     state.GameStateType == GameStates.FirstHandNoWin) ||
                                     state.GameStateType == GameStates.SecondHandNoWin);

                if (state.GameStateType == GameStates.CanPlay && this.CreditAndWinModel.IsBonus)
                {
                    this.buttonView.Enable(false);
                }
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        #endregion
    }
}
