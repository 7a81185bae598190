/*
 * Keeps the jackpot label view in step with jackpot signals. A show-win signal only sets a flag.
 * The next switch signal reads that flag to choose between snapping the view to the new value and
 * restarting its count, and then clears it. Listeners are attached in OnRegister and detached in
 * OnRemove. OnRegister, OnRemove and OnSwitchJackpot log any exception through the injected logger
 * rather than rethrowing it.
 */
using Assets.Scripts.Enums;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Labels
{
    public class JackpotLabelUIMediator : Mediator
    {
        [Inject]
        public SwitchJackpotSignal SwitchJackpotSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public ShowJackpotWinSignal ShowJackpotWinSignal { get; set; }

        [Inject]
        public GetJackpotScreenValuesSignal GetJackpotScreenValuesSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        /// <summary>
        /// Write-only injection point: the framework hands in the view here, and the handlers use
        /// the stored _view.
        /// </summary>
        [Inject]
        public JackpotLabelUI View
        {
            set
            {
                _view = value;
            }
        }

        private JackpotLabelUI _view;

        /// <summary>
        /// Set by OnStartJackpot and read and cleared by OnSwitchJackpot, so a single win affects
        /// only the next switch.
        /// </summary>
        private bool _jackpotStarted;

        public override void OnRegister()
        {
            try
            {
                // Listens to...
                SwitchJackpotSignal.AddListener(OnSwitchJackpot);
                ShowJackpotWinSignal.AddListener(OnStartJackpot);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method called when removing the game object.
        /// </summary>
        public override void OnRemove()
        {
            try
            {
                // Listens to...
                SwitchJackpotSignal.RemoveListener(OnSwitchJackpot);
                ShowJackpotWinSignal.RemoveListener(OnStartJackpot);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method that handles switching of jackpot types.
        /// </summary>
        /// <param name="jackpotType">Type of jackpot that has to be switch to.</param>
        /// <param name="jackpotValue">Value that has to be paused on.</param>
        private void OnSwitchJackpot(int jackpotType, int jackpotValue, bool instantSwitch)
        {
            try
            {
                // When the model reports no active jackpot, screen values are requested before the
                // view is touched.
                if (GameModel.Jackpot == JackpotTypeEnum.None)
                {
                    GetJackpotScreenValuesSignal.Dispatch();
                }

                // Halts any count already running before the type, texture and lerp time are
                // changed.
                _view.StopCounting();
                // Show label.
                _view.ShowLabel();
                // Change current jackpot type.
                _view.CurrentJackpotType = jackpotType;
                // Change texture.
                _view.ChangeTexture(jackpotType);
                // The lerp duration is re-read from GameModel.JackpotPeriod on every switch, so a
                // changed period takes effect on the next switch.
                _view.TimeTakenDuringLerp = GameModel.JackpotPeriod;
                // Example: ShowJackpotWinSignal arrives and then a switch with value 500. The view
                // is set to 500 at once and its previous values are reset. Without a prior win,
                // the view instead starts counting toward 500. The int value converts implicitly
                // for SetFloatValue.
                if (_jackpotStarted)
                {
                    _view.SetFloatValue(jackpotValue);
                    _view.ResetPreviousValues();
                }
                else
                {
                    _view.StartCounting(jackpotValue);
                }

                // Cleared on both branches, so the following switch counts normally unless another
                // win arrives first.
                _jackpotStarted = false;
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// Both payload values are ignored; only the flag matters to OnSwitchJackpot.
        /// </summary>
        private void OnStartJackpot(int jackpotType, float jackpotValue)
        {
            _jackpotStarted = true;
        }
    }
}
