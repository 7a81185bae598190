/*
 * Removes the initial loading screen on the first game state change. Every GameStateChangedSignal
 * looks up a scene object named Loader and destroys it if found, so later changes find nothing and
 * do nothing.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Dialogs;
using Assets.Scripts.Enums;
using strange.extensions.mediation.impl;

using System;
using Assets.Scripts.GameStates;
using Assets.Scripts.Utilities;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts._Views.Mediators.Dialogs
{
    public class LoaderUIMediator : Mediator
    {
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public LoaderUI View
        {
            set { _view = value; }
        }

        private LoaderUI _view;

        public override void OnRegister()
        {
            try
            {
                GameStateChangedSignal.AddListener(OnGameStateChanged);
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
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnGameStateChanged(IState state)
        {
            // GameObject.Find searches active objects by name on every state change; the injected
            // LoaderUI view is not used for this.
            GameObject _firstLoader = GameObject.Find("Loader");

            if (_firstLoader != null)
            {
                // Unity destroys the object at the end of the current frame, not immediately.
                Object.Destroy(_firstLoader);
            }
        }
    }
}
