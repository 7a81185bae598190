/*
 * Drives the pyramid bonus animation on the view in response to three bonus signals. The mediator
 * subscribes to the start, mosaic-change and finish signals when registered, and removes the same
 * three handlers on removal, so the two lists must stay matched. Start and mosaic-change both pass
 * the current symbol matrix from GameModel and the scatter positions from CreditAndWinModel to the
 * view. Finish only clears the animation. Each handler catches its own exceptions and logs them at
 * the mediator level, so they do not propagate to the signal dispatcher.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using System;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class PyramidUIMediator:Mediator
    {
        /// <summary>
        /// Set only through the injected View property, which has no getter. If a signal arrives
        /// while it is still null, the handler's exception is caught and logged.
        /// </summary>
        PyramidUI _view;

        [Inject]
        public PyramidUI View
        {
            set { _view = value; }
        }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public StartBonusSignal StartBonusSignal { get; set; }

        [Inject]
        public FinishBonusSignal FinishBonusSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public ContinueBonusSignal ContinueBonusSignal { get; set; }

        [Inject]
        public ChangeMozaicSignal ChangeMozaicSignal{ get; set; }

        public override void OnRegister()
        {
            try
            {
                StartBonusSignal.AddListener(OnStartBonus);
                ChangeMozaicSignal.AddListener(OnChangeMozaic);
                FinishBonusSignal.AddListener(OnFinishBonus);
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
                StartBonusSignal.RemoveListener(OnStartBonus);
                ChangeMozaicSignal.RemoveListener(OnChangeMozaic);
                FinishBonusSignal.RemoveListener(OnFinishBonus);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        void OnStartBonus()
        {
            try
            {
                Debug.Log("OnStartBonus Pyramid");
                _view.StartAnimation(GameModel.SymbolMatrix,CreditAndWinModel.ScatterPositions);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        void OnFinishBonus()
        {
            try
            {
                Debug.Log("OnFinishBonus Pyramid");
                _view.ClearAnimation();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        void OnChangeMozaic()
        {
            try
            {
                // Takes the same inputs as OnStartBonus but calls the view's post-bonus entry
                // point. The matrix and scatter positions are whatever the models hold when the
                // signal is dispatched.
                _view.StartAnimationAfterBonus(GameModel.SymbolMatrix, CreditAndWinModel.ScatterPositions);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
