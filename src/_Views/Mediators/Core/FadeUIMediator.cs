/*
 * Hands the injected fade view to the mediator, which initializes it on registration; ResetFade is
 * called only from OnLoadingFinishedSignal, and nothing in this class subscribes that method.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts._Views.UIs.Core;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class FadeUIMediator : Mediator
    {
        private FadeUI _view;
   
        [Inject]
        public FadeUI View
        {
            set
            {
                _view = value;
            }
        }

        public override void OnRegister()
        {
            _view.Initialize();
        }

        public override void OnRemove()
        {
        }

        private void OnLoadingFinishedSignal()
        {
            _view.ResetFade();
        }
    }
}
