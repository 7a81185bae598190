/*
 * Turns disconnects, fatal channel errors and logged errors into on-screen reactions. The three
 * handlers only store the reason or message and raise a flag. Update checks the flags each frame
 * and does the Unity work: it stops the wheels and autoplay, disables buttons, marks the model as
 * in error and shows a localized popup. A disconnect or fatal error within 30 seconds of the last
 * keep-alive on an initialized game also starts a delayed reconnect coroutine. OnRegister and
 * OnRemove attach and detach the same three handlers in pairs.
 */
using Assets.Scripts.TCP;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Utilities;
using SmartLocalization;
using strange.extensions.mediation.impl;
using System.Collections;
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts._Views.Signals;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class FaultMessagesHandlerUIMediator : Mediator
    {
        /// <summary>
        /// Each flag is cleared only at the end of its block in Update, so an early return or a
        /// caught exception leaves it set, and the block runs again on the next frame.
        /// </summary>
        private bool _raiseDisconnect, _raiseError, _logConsoleError;
        private string _logConsoleMessage, _message;
        protected FaultMessagesHandlerUI _view;
        /// <summary>
        /// Only the exact value "timeout" selects the timeout popup text; any other reason,
        /// including null, shows the generic disconnected text.
        /// </summary>
        private string _reason;

        [Inject]
        public FaultMessagesHandlerUI View
        {
            set
            {
                _view = value;
            }
        }

        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public StopWheelsSignal StopWheelsSignal { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public ShowWaitPopupSignal ShowWaitPopupSignal { get; set; }

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public StartApplicationSignal StartApplicationSignal { get; set; }

        [Inject]
        public LogErrorSignal LogErrorSignal { get; set; }

        public override void OnRegister()
        {
            Channel.OnFatalError += OnFatalError;
            Channel.OnDisconect += OnDisconect;
            LogErrorSignal.AddListener(OnLogError);    
        }

        void Update()
        {
            if (_raiseDisconnect)
            {
                try
                {
                    // While inappOn is true this returns before the flag is cleared, so the
                    // disconnect stays pending and is checked again every frame. The return also
                    // skips the error and console blocks below for that frame.
                    if (Communication.inappOn) return;

                    UnityLogger.StopLogging();

                    // Returning here leaves logging already stopped and the disconnect flag still
                    // set.
                    if (GameModel.IsQuitting) return;

                    // Example: keep-alive sent 10 s ago on an initialized game, so Reconnect runs
                    // after 6 s. At 40 s, or before initialization, only the wheels are stopped.
                    // Either way the steps below still run.
                    if (DateTime.Now - GameModel.LastKeepAliveSent < TimeSpan.FromSeconds(30) && GameModel.IsInitialized)
                    {
                        Debug.Log("LastKeepAliveSent = " + (DateTime.Now - GameModel.LastKeepAliveSent));
                        StartCoroutine(Reconnect(6.0F));
                    }
                    else
                    {
                        StopWheelsSignal.Dispatch();
                    }

                    GameModel.IsInError = true;
                    ButtonEnableSignal.Dispatch(false);

                    Debug.Log("************** ShowPopupSignal FaultMessageHandler Update _raiseDisconnect ****************");
                    StopWheelsSignal.Dispatch();
                    // Timeout and other reasons differ only in the body text. If Reconnect was
                    // started, it later dispatches its own reconnect popup after its delay.
                    ShowPopupSignal.Dispatch(LanguageManager.Instance.GetTextValue(Strings.PopupInfoHeader), (_reason == "timeout") ?
                        LanguageManager.Instance.GetTextValue(Strings.PopupErrorReasonTimeout) : LanguageManager.Instance.GetTextValue(Strings.PopupErrorReasonDisconnected),
                        string.Empty);

                    ShowWaitPopupSignal.Dispatch(false);
                    StopAutoPlaySignal.Dispatch();
                    // This is reached only after every dispatch above succeeds; an exception keeps
                    // the disconnect pending for the next frame.
                    _raiseDisconnect = false;

                    // This branch only writes a log line when an object named "_GameCore" exists.
                    if (GameObject.Find("_GameCore") != null)
                    {
                        Debug.Log("************** FaultMessageHandler Find GameCore Send Exit **************");
                    }
                }
                catch (Exception exception)
                {
                    UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
                }
            }

            if (_raiseError)
            {
                try
                {
                    UnityLogger.StopLogging();

                    if (GameModel.IsQuitting) return;
                    
                    // Same 30-second keep-alive rule as the disconnect path, but with a 3-second
                    // delay before reconnecting.
                    if (DateTime.Now - GameModel.LastKeepAliveSent < TimeSpan.FromSeconds(30) && GameModel.IsInitialized)
                    {
                        Debug.Log("errrrr");
                        StartCoroutine(Reconnect(3f));
                    }
                    else
                    {
                        StopWheelsSignal.Dispatch();
                    }


                    GameModel.IsInError = true;
                    ButtonEnableSignal.Dispatch(false);
                    Debug.Log("************** ShowPopupSignal FaultMessageHandler Update _raiseError ****************");
                    StopWheelsSignal.Dispatch();
                    // The stored channel message goes as the third popup argument, after the
                    // localized header and text.
                    ShowPopupSignal.Dispatch(LanguageManager.Instance.GetTextValue(Strings.PopupErrorHeader),
                        LanguageManager.Instance.GetTextValue(Strings.PopupErrorMessage), _message);
                    ShowWaitPopupSignal.Dispatch(false);
                    StopAutoPlaySignal.Dispatch();

                    _raiseError = false;
                }
                catch (Exception exception)
                {
                    UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
                }
            }

            if (_logConsoleError)
            {
                try
                {
                    // If no object is named "GUI Text", Find returns null and GetComponent throws.
                    // The exception is logged and the flag stays set, so this repeats every frame.
                    var guiTextObject = GameObject.Find("GUI Text");
                    var guiText = guiTextObject.GetComponent<GUIText>();
                    guiText.text = _logConsoleMessage;
    
                    _logConsoleError = false;
                }
                catch (Exception exception)
                {
                    UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
                }
            }
        }

        private void OnDisconect(string reason)
        {
            _reason = reason;
            _raiseDisconnect = true;

            // The state before the disconnect is kept in PreviousGameState, with
            // PlayingRegularGame stored as CanPlay.
            GameModel.PreviousGameState = GameModel.CurrentGameState;

            if (GameModel.PreviousGameState == GameStates.PlayingRegularGame)
            {
                GameModel.PreviousGameState = GameStates.CanPlay;
            }

        }

        private void OnFatalError(string message)
        {
            _message = message;
            _raiseError = true;
        }

        private void OnLogError(string message)
        {
            _logConsoleError = true;
            _logConsoleMessage = message;
        }

        public override void OnRemove()
        {
            Channel.OnFatalError -= OnFatalError;
            Channel.OnDisconect -= OnDisconect;
            LogErrorSignal.RemoveListener(OnLogError);
        }

        /// <summary>
        /// Waits the given number of seconds, stops the wheels, shows the reconnect popup with a
        /// null third argument, then reconnects the channel to the model's WebSocketUrl.
        /// </summary>
        IEnumerator Reconnect(float time)
        {
            yield return new WaitForSeconds(time);
            Debug.Log("************** ShowPopupSignal FaultMessageHandler IEnumerator Reconnect ****************");
            StopWheelsSignal.Dispatch();
            ShowPopupSignal.Dispatch(LanguageManager.Instance.GetTextValue(Strings.PopupInfoHeader),
                LanguageManager.Instance.GetTextValue(Strings.PopupReconnectMessage), null);

            Channel.Reconnect(GameModel.WebSocketUrl);
        }
    }
}
