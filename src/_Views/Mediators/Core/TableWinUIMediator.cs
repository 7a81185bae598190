/*
 * Shows and hides a poker win label on the table. ShowWinTypeSignal starts the animation for the
 * current PokerModel win type. The label is stopped by StartPlaySignal and by entering the Cashing
 * or CanPlay state.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Enums;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class TableWinUIMediator : Mediator
    {
        [Inject]
        public ShowWinTypeSignal ShowWinTypeSignal { get; set; }
        [Inject]
        public StartPlaySignal StartPlaySignal { get; set; }
        [Inject]
        public PokerModel PokerModel { get; set; }
        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public TableWinUI View
        {
            set { _view = value; }
        }

        private TableWinUI _view;

        public override void OnRegister()
        {
            ShowWinTypeSignal.AddListener(StartWinLabel);
            StartPlaySignal.AddListener(StopWinLabel);
            GameStateChangedSignal.AddListener(OnGameStateChanged);
        }

        public override void OnRemove()
        {
            ShowWinTypeSignal.RemoveListener(StartWinLabel);
            StartPlaySignal.RemoveListener(StopWinLabel);
            GameStateChangedSignal.RemoveListener(OnGameStateChanged);
        }

        private void OnGameStateChanged(GameStates.IState state)
        {
            // Other states leave the animation running, so the label stays up through any states
            // between the win and cashing or the next play.
            if (state.GameStateType == Enums.GameStates.Cashing || state.GameStateType == Enums.GameStates.CanPlay)
            {
                _view.StopAnimation();
            }
        }

        private void StartWinLabel()
        {
            // The win type enum is passed as its underlying integer, so the view selects its
            // animation by that number.
            _view.StartAnimation((int) PokerModel.PokerWinType);
        }

        private void StopWinLabel()
        {
            _view.StopAnimation();
        }


    }
}
