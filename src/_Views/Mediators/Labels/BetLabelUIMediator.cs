/*
 * Keeps the bet label in step with the model. A BetUpdatedSignal value is saved to PlayerPrefs and
 * shown. A CreditChangedSignal copies the model's bet type and bet into the view and then asks it
 * to redraw. Handlers log exceptions through the injected logger rather than passing them back to
 * the signal.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts._Views.Mediators.Labels
{
    public class BetLabelUIMediator : strange.extensions.mediation.impl.Mediator
    {
        private BetLabelUI _view;

        [Inject]
        public BetUpdatedSignal BetUpdatedSignal { get; set; }
        [Inject]
        public CreditChangedSignal CreditChangedSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public BetLabelUI View { set { _view = value; } }

        public override void OnRegister()
        {
            try
            {
                BetUpdatedSignal.AddListener(OnBetUpdated);
                // CreditLabelUIMediator listens to the same CreditChangedSignal, so one dispatch
                // refreshes both labels.
                CreditChangedSignal.AddListener(OnChangeCredit);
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
                BetUpdatedSignal.RemoveListener(OnBetUpdated);
                CreditChangedSignal.RemoveListener(OnChangeCredit);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnChangeCredit()
        {
            try
            {
                // Both fields are assigned before UpdateCreditDisplay, so the redraw sees the
                // model's bet type and bet together.
                _view.CurrentBetType = CreditAndWinModel.BetType;
                _view.EndValue = CreditAndWinModel.Bet;
                _view.UpdateCreditDisplay();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnBetUpdated(int value)
        {
            try
            {
                // Saved under the key BetValue before the label changes, so the value is already
                // stored even if the view call below throws.
                PlayerPrefs.SetInt("BetValue", value);
                _view.SetIntegerValue(value);

            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
