/*
 * Connects the helicopter view to the spin flow. When SpreadSymbolsSignal arrives, it waits one
 * second and then has the view spread symbols using the free-turn count and the model's symbol
 * matrices. When the view reports the spread finished, it writes a five-slot scatter array to
 * CreditAndWinModel, blocks the reels and forces all reels stopped.
 * SetFinalHelicopterSymbolsSignal just tells the view to set its helicopter symbols.
 */
using System;
using System.Collections;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using UnityEngine;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class HelicopterUIMediator : Mediator
    {
        private HelicopterUI _view;

        #region Injected UI
        [Inject]
        public HelicopterUI View
        {
            set { _view = value; }
        }
        #endregion

        #region Injected signals

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public SpreadSymbolsSignal SpreadSymbolsSignal {get;set;}

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public ForceAllReelsStoppedSignal ForceAllReelsStoppedSignal { get; set; }

        [Inject]
        public SwitchSpecialLinesSignal SwitchSpecialLinesSignal { get; set; }

        [Inject]
        public BlockReelsSignal BlockReelsSignal { get; set; }

        [Inject]
        public SetFinalHelicopterSymbolsSignal SetFinalHelicopterSymbolsSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        #endregion

        #region Unity methods

        public override void OnRegister()
        {
            try
            {
                // The view is initialized before any listener is attached, so no handler can run
                // against an uninitialized view.
                _view.Initialize();
                
                SpreadSymbolsSignal.AddListener(OnSpreadSymbols);

                SetFinalHelicopterSymbolsSignal.AddListener(OnSetFinalSymbols);
                _view.SpreadFinishedSignal.AddListener(OnSpreadFinished);

            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }       

        public override void OnRemove()
        {
            try
            {
                
                SpreadSymbolsSignal.RemoveListener(OnSpreadSymbols);
                SetFinalHelicopterSymbolsSignal.RemoveListener(OnSetFinalSymbols);
                _view.SpreadFinishedSignal.RemoveListener(OnSpreadFinished);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(Enums.LoggingLevels.Mediator, ex.ToString());
            }
        }

        /// <summary>
        /// A new array is built on each call, with 1 only at the view's spread position. For
        /// example, position 2 gives [0,0,1,0,0], and a position outside 0–4 gives all zeros.
        /// </summary>
        private void OnSpreadFinished()
        {
            //Update CreditAndWinModel
            CreditAndWinModel.ScatterPositions = new Byte[5];
            for (int i = 0;i < CreditAndWinModel.ScatterPositions.Length;i++){
                if(i == _view.SpreadPosition)
                {
                    CreditAndWinModel.ScatterPositions[i] = 1;
                }
                else
                {
                    CreditAndWinModel.ScatterPositions[i] = 0;
                }
            }
            // The scatter positions are written before the reel signals are dispatched.
            BlockReelsSignal.Dispatch(true);
            ForceAllReelsStoppedSignal.Dispatch();
        }

        private void OnSpreadSymbols()
        {
            // The coroutine keeps the one-second delay off the signal call. The model values are
            // read after the wait, not when the signal arrives.
            StartCoroutine(this.SpreadSymbols(1));
        }

        private IEnumerator SpreadSymbols(float time)
        {
            yield return new WaitForSeconds(time);
            _view.SpreadSymbols(CreditAndWinModel.GratisTurns,GameModel.SymbolMatrix, GameModel.SymbolIdsMatix);
        }

        private void OnSetFinalSymbols()
        {
            _view.SetHelicopterSymbols();
        }
        
        #endregion
    }
}
