/*
 * Drives one jackpot counter from jackpot signals. The first matching update after registration,
 * or after a finished win, sets the shown value directly. Later non-zero updates animate toward
 * the new value instead. When a win is shown for this counter's jackpot type, the view does a
 * random spin. When that win finishes, fresh screen values are requested, the direct set is
 * re-armed and the display is reset to zero. Listeners are added in OnRegister and removed in
 * OnRemove, and exceptions in handlers are logged rather than allowed to escape.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using Assets.Slot_Assets.Scripts._Views.UIs.Core;

namespace Assets.Slot_Assets.Scripts._Views.Mediators.Core
{
    public class CounterUIMediator : Mediator
    {
        [Inject]
        public JackpotUpdatedSignal JackpotUpdatedSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public ShowJackpotWinSignal ShowJackpotWinSignal { get; set; }

        [Inject]
        public ShowJackpotWinFinishedSignal ShowJackpotWinFinishedSignal { get; set; }

        [Inject]
        public GetJackpotScreenValuesSignal GetJackpotScreenValuesSignal { get; set; }

        private CounterUI _view;

        /// <summary>
        /// True while the next matching jackpot update should be applied with SetValue rather than
        /// animated. OnRegister and OnShowJackpotWinFinished set it, and the first such update
        /// clears it.
        /// </summary>
        private bool _isInitialSet;

        [Inject]
        public CounterUI View
        {
            set { _view = value; }
        }


        public override void OnRegister()
        {
            try
            {
                _isInitialSet = true;
                JackpotUpdatedSignal.AddListener(OnJackpotUpdated);
                ShowJackpotWinSignal.AddListener(OnShowJackpotWin);
                ShowJackpotWinFinishedSignal.AddListener(OnShowJackpotWinFinished);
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
                JackpotUpdatedSignal.RemoveListener(OnJackpotUpdated);
                ShowJackpotWinSignal.RemoveListener(OnShowJackpotWin);
                ShowJackpotWinFinishedSignal.RemoveListener(OnShowJackpotWinFinished);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// Every update copies GameModel.JackpotPeriod into the view's Duration, even when the
        /// jackpot type belongs to another counter. After that, only updates whose type equals the
        /// view's JackpotType (as an int) change the display. Example: after registration, an
        /// update of 500 is set at once, a following 650 animates, and a following 0 is ignored.
        /// </summary>
        private void OnJackpotUpdated(int jackpotType, int jackpotValue)
        {
            try
            {
                _view.Duration = GameModel.JackpotPeriod;
                if ((int)_view.JackpotType == jackpotType)
                {
                    if (_isInitialSet)
                    {
                        _isInitialSet = false;
                        _view.SetValue(jackpotValue);
                    }
                    else
                    {
                        // A zero value leaves the current display and its animation untouched.
                        if (jackpotValue != 0)
                            _view.Animate(jackpotValue);
                    }
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnShowJackpotWin(int jackpotType, float jackpotValue)
        {
            try
            {
                if (jackpotType == (int)_view.JackpotType)
                {
                    _view.RandomSpin();
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnShowJackpotWinFinished(int jackpotType)
        {
            try
            {
                if (jackpotType == (int)_view.JackpotType)
                {
                    // The request goes out before the flag is re-armed. The zero written below is
                    // then replaced by the next matching update through SetValue, not animated
                    // upward from zero.
                    GetJackpotScreenValuesSignal.Dispatch();
                    _isInitialSet = true;
                    _view.SetValue(0);
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
