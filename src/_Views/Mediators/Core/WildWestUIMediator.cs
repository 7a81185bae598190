/*
 * Sets up and runs the wild-west picking round. The view is initialized and its
 * ScatterPickedSignal subscribed when StartApplicationSignal arrives, not in OnRegister.
 * PrepareWildWestSignal then hands the view the symbol matrix and the free-game reel positions and
 * counts, and starts the picking. When a scatter is picked, the free-spin flag decides whether
 * play returns to CanPlay with free-spin counting or the bonus transition begins.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class WildWestUIMediator : Mediator
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public PrepareWildWestSignal PrepareWildWestSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public WildWestModel WildWestModel { get; set; }
        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }
        [Inject]
        public StartApplicationSignal StartApplicationSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public ChangeStateToCanPlayAndCountFreeSpinsSignal ChangeStateToCanPlayAndCountFreeSpinsSignal { get; set; }

        [Inject]
        public WildWestUI View
        {
            set { _view = value; }
        }

        private WildWestUI _view;

        public override void OnRegister()
        {
            try
            {
                PrepareWildWestSignal.AddListener(OnPrepareWildWest);
                StartApplicationSignal.AddListener(OnStartApplication);
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                PrepareWildWestSignal.RemoveListener(OnPrepareWildWest);
                StartApplicationSignal.RemoveListener(OnStartApplication);
                // This removes the listener that OnStartApplication added. It shares a try block
                // with the two removals above, so an exception here is logged after those have
                // already run.
                _view.ScatterPickedSignal.RemoveListener(OnScatterPicked);
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnStartApplication(InitializationDto initDto)
        {
            try
            {
                _view.Initialize();
                _view.ScatterPickedSignal.AddListener(OnScatterPicked);
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnPrepareWildWest()
        {
            try
            {
                // Setup runs before StartWildWestPicking, so the view holds the matrix and
                // free-game data before picking begins.
                _view.Setup(GameModel.SymbolMatrix, WildWestModel.FreeGamesReelPositions,
                    WildWestModel.FreeGamesSelectedCount, WildWestModel.FreeGamesUnselectedCount);
                _view.StartWildWestPicking();
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnScatterPicked(int reelID)
        {
            // The picked reel ID is not read; only IsGratis chooses between the two signals.
            if (CreditAndWinModel.IsGratis)
            {
                ChangeStateToCanPlayAndCountFreeSpinsSignal.Dispatch();
            }
            else
            {
                StartBonusTransitionSignal.Dispatch();
            }
        }
    }
}
