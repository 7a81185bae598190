/*
 * Runs the symbol-spreading animation and its speed-up control. SpreadSymbolsSignal passes the
 * scatter positions, symbol matrix, symbol-id matrix and spread symbol id to the view, then plays
 * the Spread sound and dispatches cleanup. The view's own SpreadFinishedSignal leads to
 * SwitchSpecialLinesSignal. SpeedUpSpreadSymbolsSignal either hurries a spread still in progress
 * or, once the spread is fully over, forces all reels to stop. The view is initialized in
 * OnRegister before its finish signal is subscribed.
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
    public class SpreadSymbolsUIMediator : Mediator
    {
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public SpreadSymbolsSignal SpreadSymbolsSignal { get; set; }
        [Inject]
        public SwitchSpecialLinesSignal SwitchSpecialLinesSignal { get; set; }
        [Inject]
        public CleanupSignal CleanupSignal { get; set; }
        [Inject]
        public SpeedUpSpreadSymbolsSignal SpeedUpSpreadSymbolsSignal { get; set; }
        [Inject]
        public ForceAllReelsStoppedSignal ForceAllReelsStoppedSignal { get; set; }
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public SpreadSymbolsUI View
        {
            set { _view = value; }
        }

        private SpreadSymbolsUI _view;

        public override void OnRegister()
        {
            try
            {
                _view.Initialize();
                SpreadSymbolsSignal.AddListener(OnSpreadSymbols);
                SpeedUpSpreadSymbolsSignal.AddListener(OnSpeedUp);
                _view.SpreadFinishedSignal.AddListener(OnSpreadFinished);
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
                SpreadSymbolsSignal.RemoveListener(OnSpreadSymbols);
                SpeedUpSpreadSymbolsSignal.RemoveListener(OnSpeedUp);
                _view.SpreadFinishedSignal.RemoveListener(OnSpreadFinished);
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnSpreadSymbols()
        {
            try
            {
                // The view call comes first; if it throws, the sound and cleanup below are skipped
                // and only the error is logged.
                _view.SpreadSymbols(CreditAndWinModel.ScatterPositions, GameModel.SymbolMatrix, GameModel.SymbolIdsMatix,
                    CreditAndWinModel.SpreadSymbolId);
                UnityEngine.Debug.Log("----------------.SpreadSymbolId = " + CreditAndWinModel.SpreadSymbolId);
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.Spread });
                CleanupSignal.Dispatch();
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnSpeedUp()
        {
            try
            {
                // Any active phase counts as in progress: a delay before the spread, the spread
                // itself, the delay after it, or a spread not yet finished. E.g. with
                // IsSpreadFinished true and the three started flags false, the else branch runs
                // and forces the reels to stop instead.
                if (_view.IsSpreadDelayStarted || _view.IsSpreadStarted || !_view.IsSpreadFinished || _view.IsFinishSpreadDelayStarted)
                {
                    _view.SpeedUpSpread();
                }
                else
                {
                    ForceAllReelsStoppedSignal.Dispatch();
                }
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnSpreadFinished()
        {
            try
            {
                // Finishing the spread is what advances the flow to the special lines; nothing
                // else in this class dispatches that signal.
                SwitchSpecialLinesSignal.Dispatch(); 
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
