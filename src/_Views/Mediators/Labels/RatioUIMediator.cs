using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Labels;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Labels
{
    /// <summary>
    /// Mediator that passes ratio strings to the label unchanged. It has no try/catch, so
    /// exceptions reach the caller of Dispatch.
    /// </summary>
    public class RatioUIMediator : Mediator
    {
        [Inject]
        public RatioUpdatedSignal RatioUpdatedSignal { get; set; }

        [Inject]
        public RatioLabelUI View
        {
            set
            {
                _view = value;
            }
        }

        private RatioLabelUI _view;

        /// <summary>
        ///     Method called when the game object is added to the game.
        /// </summary>
        public override void OnRegister()
        {
            RatioUpdatedSignal.AddListener(OnRatioUpdated);
        }

        /// <summary>
        ///     Method called when removing the game object.
        /// </summary>
        public override void OnRemove()
        {
            RatioUpdatedSignal.RemoveListener(OnRatioUpdated);
        }

        /// <summary>
        ///     Method that handles the ratio update.
        /// </summary>
        /// <param name="value">Ratio value.</param>
        private void OnRatioUpdated(string value)
        {
            _view.SetStringValue(value);
        }
    }
}
