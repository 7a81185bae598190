/*
 * Updates the total-bet label from two sources. TotalBetUpdatedSignal passes its value straight to
 * the view. CreditChangedSignal carries no payload, so its handler re-reads the bet type and total
 * bet from CreditAndWinModel and then refreshes the display. Subscriptions are made in OnRegister
 * and undone in OnRemove, and each method catches and logs its own exceptions.
 */
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Labels;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Labels
{
    public class TotalBetLabelUIMediator : Mediator
    {
        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public CreditChangedSignal CreditChangedSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public TotalBetLabelUI View
        {
            set
            {
                _view = value;
            }
        }

        private TotalBetLabelUI _view;

        /// <summary>
        ///     Method called when the game object is added to the game.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                // An exception on the first subscription skips the second, because both sit in one
                // try block.
                TotalBetUpdatedSignal.AddListener(OnTotalBetUpdated);
                CreditChangedSignal.AddListener(OnChangeCredit);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method called when removing the game object.
        /// </summary>
        public override void OnRemove()
        {
            try
            {
                TotalBetUpdatedSignal.RemoveListener(OnTotalBetUpdated);
                CreditChangedSignal.RemoveListener(OnChangeCredit);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        /// Takes its data from the model rather than from the signal. Both fields are set before
        /// UpdateCreditDisplay, so the refresh sees the current bet type and total bet.
        /// </summary>
        private void OnChangeCredit()
        {
            try
            {
                _view.CurrentBetType = CreditAndWinModel.BetType;
                _view.EndValue = CreditAndWinModel.TotalBet;
                _view.UpdateCreditDisplay();
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method that handles the total bet update.
        /// </summary>
        /// <param name="value">Total bet value.</param>
        private void OnTotalBetUpdated(int value)
        {
            try
            {
                // Sets only the displayed number. It leaves EndValue and the bet type as the last
                // credit change set them.
                _view.SetIntegerValue(value);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
