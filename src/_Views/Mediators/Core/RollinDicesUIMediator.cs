/*
 * Drives the rolling-dice scatter display. ShowScatterSignal reads the scatter win and positions
 * from CreditAndWinModel, dispatches CleanupSignal and starts the view counting. When the view
 * reports through its own RollinDicesFinishedSignal that counting is over, the game moves to
 * ShowRegularWin and the summed win is published. The view is initialized in OnRegister before its
 * finish signal is subscribed.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class RollinDicesUIMediator : Mediator
    {
        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public CleanupSignal CleanupSignal { get; set; }
        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public RollinDicesUI View
        {
            set { _view = value; }
        }

        private RollinDicesUI _view;

        public override void OnRegister()
        {
            _view.Initialize();
            _view.RollinDicesFinishedSignal.AddListener(OnRollinDicesFinished);
            ShowScatterSignal.AddListener(OnShowScatter);
        }

        public override void OnRemove()
        {
            _view.RollinDicesFinishedSignal.RemoveListener(OnRollinDicesFinished);
            ShowScatterSignal.RemoveListener(OnShowScatter);
        }

        private void OnShowScatter()
        {
            try
            {
                var scatterMoneyWin = CreditAndWinModel.ScatterWin;
                // The coin value is the money win divided by the total bet, e.g. a scatter win of
                // 50 with a total bet of 10 gives 5.
                var scatterCoinsWin = scatterMoneyWin/CreditAndWinModel.TotalBet;
                // Cleanup is dispatched before the view starts counting; if anything in this block
                // throws, the exception is logged and counting does not begin.
                CleanupSignal.Dispatch();
                // The final flag is true only when the bet type is Money.
                _view.StartCounting(GameModel.SymbolMatrix, CreditAndWinModel.ScatterPositions, scatterMoneyWin,
                    scatterCoinsWin, CreditAndWinModel.TotalBet, CreditAndWinModel.BetType == BetTypes.Money);
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnRollinDicesFinished()
        {
            // The state change is dispatched before the win total, so the two reach their
            // listeners in that order.
            ChangeGameStateSignal.Dispatch(Enums.GameStates.ShowRegularWin);
            WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
        }

    }
}
