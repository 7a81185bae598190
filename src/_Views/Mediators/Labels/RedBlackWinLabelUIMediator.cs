/*
 * Drives the red/black win label from two signals. Win updates reach the view only while
 * RedBlackModel.IsInitialStart is true, and then set the limit, end value and displayed value
 * together. Credit changes copy the current bet type from CreditAndWinModel and ask the view to
 * refresh. Listeners are paired in OnRegister and OnRemove, and each method logs exceptions
 * through the injected logger.
 */
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Labels;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Labels
{
    public class RedBlackWinLabelUIMediator : Mediator
    {
        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public RedBlackModel RedBlackModel { get; set; }

        [Inject]
        public CreditChangedSignal CreditChangedSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public RedBlackWinLabelUI View
        {
            set
            {
                _view = value;
            }
        }

        private RedBlackWinLabelUI _view;

        /// <summary>
        ///     Method called when the game object is added to the game.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                // Both subscriptions share one try block, so if the first throws, the second is
                // never added.
                WinUpdatedSignal.AddListener(OnWinUpdated);
                CreditChangedSignal.AddListener(OnCreditChanged);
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
                WinUpdatedSignal.RemoveListener(OnWinUpdated);
                CreditChangedSignal.RemoveListener(OnCreditChanged);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method that handles the credit changed signal.
        /// </summary>
        private void OnCreditChanged()
        {
            try
            {
                // The bet type is assigned before the refresh, so the view already holds the
                // model's current bet type when UpdateCreditDisplay runs.
                _view.CurrentBetType = CreditAndWinModel.BetType;
                _view.UpdateCreditDisplay();
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method that handles the win update.
        /// </summary>
        /// <param name="value">Win value.</param>
        private void OnWinUpdated(long value)
        {
            try
            {
                // Win values that arrive while IsInitialStart is false are dropped entirely; the
                // view keeps its old limit and value.
                if (RedBlackModel.IsInitialStart)
                {
                    // The limit is copied from the model before the value is set, so the view has
                    // it when SetIntegerValue runs.
                    _view.Limit = RedBlackModel.Limit;
                    // The long is narrowed to int. In an unchecked context, 3,000,000,000 would
                    // become -1,294,967,296.
                    _view.EndValue = (int)value;
                    _view.SetIntegerValue((int)value);
                }
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
