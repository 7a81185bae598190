/*
 * Connects the double-up view to the game. The view's finished signal becomes
 * DoubleUpEndNoWinSignal. Its tied and win signals both re-enable the double-up buttons. A show or
 * hide request reloads the view from CreditAndWinModel before changing its visibility.
 * Subscriptions are paired in OnRegister and OnRemove, and every handler logs exceptions instead
 * of rethrowing them.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class DoubleUpUIMediator : Mediator
    {
        [Inject]
        public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public EnableDoubleUpButtonsSignal EnableDoubleUpButtonsSignal { get; set; }

        [Inject]
        public DoubleUpEndNoWinSignal DoubleUpEndNoWinSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        private DoubleUpUI _view;

        [Inject]
        public DoubleUpUI View
        {
            set { _view = value; }
        }

        public override void OnRegister()
        {
            try
            {
                // These three are the view's own signals. OnRemove detaches them from the same
                // view instance.
                _view.DoubleUpFinishedSignal.AddListener(OnDoubleUpFinished);
                _view.DoubleUpTiedSignal.AddListener(OnDoubleUpTied);
                _view.DoubleUpWinSignal.AddListener(OnDoubleUpWin);
                ShowDoubleUpScreenSignal.AddListener(OnShowDoubleUpScreen);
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
                _view.DoubleUpFinishedSignal.RemoveListener(OnDoubleUpFinished);
                _view.DoubleUpTiedSignal.RemoveListener(OnDoubleUpTied);
                _view.DoubleUpWinSignal.RemoveListener(OnDoubleUpWin);
                ShowDoubleUpScreenSignal.RemoveListener(OnShowDoubleUpScreen);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// A finished round from the view is reported as the double-up ending without a win.
        /// </summary>
        private void OnDoubleUpFinished()
        {
            try
            {
                DoubleUpEndNoWinSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// A tie only re-enables the double-up buttons. This class makes no credit change for it.
        /// </summary>
        private void OnDoubleUpTied()
        {
            try
            {
                EnableDoubleUpButtonsSignal.Dispatch(true);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// Handled exactly like a tie: a win here only re-enables the buttons, and the amounts come
        /// from the model on the next show.
        /// </summary>
        private void OnDoubleUpWin()
        {
            try
            {
                EnableDoubleUpButtonsSignal.Dispatch(true);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// Initialize runs even when visible is false, so hiding also reloads the view with the
        /// current model values. The view is always loaded before Show is called.
        /// </summary>
        private void OnShowDoubleUpScreen(bool visible)
        {
            try
            {
                _view.Initialize(CreditAndWinModel.DoubleUpCards, CreditAndWinModel.DoubleUpCardSigns, CreditAndWinModel.DoubleUpPossibleWin,
                    CreditAndWinModel.DoubleUpLastWin, CreditAndWinModel.DoubleUpWin, CreditAndWinModel.DoubleUpLimit);
                _view.Show(visible);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
