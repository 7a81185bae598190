/*
 * Moves the credit label between two model values, CurrentCredit and ShownCredit, as the game
 * changes state. Credit updates set ShownCredit and redraw the label. Cashing states and jackpot
 * wins start the view counting between the two values. Entering CanPlay outside gratis play, a
 * forced cashout, or a red-black loss stops the count at a settled value. A jackpot win sets a
 * flag, so that when the view's CountingFinishedSignal fires, ShownCredit is copied back into
 * CurrentCredit.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts.Utilities;
using Object = UnityEngine.Object;

namespace Assets.Scripts._Views.Mediators.Labels
{
    public class CreditLabelUIMediator : strange.extensions.mediation.impl.Mediator
    {
        private CreditLabelUI _view;
        /// <summary>
        /// True from OnShowJackpotWin until the next OnCountingFinished. It limits the write-back
        /// of ShownCredit to counts that a jackpot started.
        /// </summary>
        private bool _isJackpot;

        [Inject]
        public CreditUpdatedSignal CreditUpdatedSignal { get; set; }
        [Inject]
        public MoneyUpdatedSignal MoneyUpdatedSignal { get; set; }
        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }
        [Inject]
        public ForceCashoutSignal ForceCashoutSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public ShowJackpotWinSignal ShowJackpotWinSignal { get; set; }
        [Inject]
        public CreditChangedSignal CreditChangedSignal { get; set; }
        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }
        [Inject]
        public RedBlackEndNoWinSignal RedBlackEndNoWinSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public CreditLabelUI View { set { _view = value; } }

        public override void OnRegister()
        {
            try
            {
                CreditUpdatedSignal.AddListener(OnCreditUpdated);
                ForceCashoutSignal.AddListener(OnForceCashout);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                ShowJackpotWinSignal.AddListener(OnShowJackpotWin);
                CreditChangedSignal.AddListener(OnChangeCredit);
                RedBlackEndNoWinSignal.AddListener(OnRedBlackNoWin);

                _view.CountingFinishedSignal.AddListener(OnCountingFinished);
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
                CreditUpdatedSignal.RemoveListener(OnCreditUpdated);
                ForceCashoutSignal.RemoveListener(OnForceCashout);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                ShowJackpotWinSignal.RemoveListener(OnShowJackpotWin);
                CreditChangedSignal.RemoveListener(OnChangeCredit);
                RedBlackEndNoWinSignal.RemoveListener(OnRedBlackNoWin);

                _view.CountingFinishedSignal.RemoveListener(OnCountingFinished);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnRedBlackNoWin()
        {
            // ShownCredit is rolled back to CurrentCredit and the label jumps to it, so a
            // red-black loss leaves both model values equal. This handler has no try/catch.
            CreditAndWinModel.ShownCredit = CreditAndWinModel.CurrentCredit;
            _view.EndValue = CreditAndWinModel.CurrentCredit;
            _view.ForceStopCounting();
        }

        void OnCreditUpdated(long value)
        {
            try
            {
                // Only ShownCredit takes the incoming value. In this class CurrentCredit is
                // overwritten only by OnForceCashout and by a finished jackpot count.
                CreditAndWinModel.ShownCredit = value;
                _view.EndValue = value;
                _view.UpdateCreditDisplay();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnGameStateChanged(IState state)
        {
            try
            {
                // In gratis play a CanPlay state leaves any running count alone; otherwise the
                // label snaps to ShownCredit.
                if (state.GameStateType == Enums.GameStates.CanPlay && !CreditAndWinModel.IsGratis)
                {
                    _view.EndValue = CreditAndWinModel.ShownCredit;
                    _view.ForceStopCounting();
                }
                // This is not an else branch: both checks run on every state change, but a single
                // state can match at most one of them.
                if (state.GameStateType == Enums.GameStates.Cashing || state.GameStateType == Enums.GameStates.BonusWinCashing)
                    _view.StartCounting(CreditAndWinModel.CurrentCredit, CreditAndWinModel.ShownCredit);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnShowJackpotWin(int jackpotType, float jackpotValue)
        {
            try
            {
                // Set before StartCounting is called, so the flag is already in place whenever
                // CountingFinishedSignal fires for this count.
                _isJackpot = true;
                // The jackpot type and value arguments are not read; the count runs between the
                // model's CurrentCredit and ShownCredit.
                _view.StartCounting(CreditAndWinModel.CurrentCredit, CreditAndWinModel.ShownCredit);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnForceCashout()
        {
            try
            {
                // The copy goes the opposite way from OnRedBlackNoWin: here CurrentCredit takes
                // ShownCredit's value before the count is stopped.
                CreditAndWinModel.CurrentCredit = CreditAndWinModel.ShownCredit;
                _view.ForceStopCounting();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnCountingFinished()
        {
            try
            {
                if (_isJackpot)
                {
                    // Example: if CurrentCredit is 1000 and ShownCredit is 1500 when a jackpot
                    // count finishes, CurrentCredit becomes 1500. The flag then clears, so later
                    // counts that no jackpot started do not write back.
                    CreditAndWinModel.CurrentCredit = CreditAndWinModel.ShownCredit;
                    _isJackpot = false;
                }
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
                // Only the bet type changes here. EndValue is kept, so the redraw shows the same
                // amount with the new type.
                _view.CurrentBetType = CreditAndWinModel.BetType;
                _view.UpdateCreditDisplay();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
