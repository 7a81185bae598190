/*
 * Runs the win label through a round. Win updates set the target value, and entering a cashing
 * state starts the count from SumWin. When the view reports that counting has finished, the game
 * either starts play or requests CanPlay, and CurrentCredit is then synced to ShownCredit. The
 * CanShowBigWin flag is raised on CanPlay and lowered by the win-display states, which limits the
 * flag-guarded big or mega win check. Force cashout stops the count, and credit changes refresh
 * the bet type shown.
 */
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Labels;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Labels
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class WinLabelUIMediator : Mediator
    {
        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public ForceCashoutSignal ForceCashoutSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public CreditChangedSignal CreditChangedSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public StartPlaySignal StartPlaySignal { get; set; }

        [Inject]
        public BigWinSignal BigWinSignal { get; set; }

        [Inject]
        public MegaWinSignal MegaWinSignal { get; set; }

        [Inject]
        public WinLabelUI View
        {
            set
            {
                _view = value;
            }
        }

        private WinLabelUI _view;
        /// <summary>
        /// Starts false, so the flag-guarded big-win check cannot fire before the first CanPlay
        /// state arrives.
        /// </summary>
        private bool CanShowBigWin;
        /// <summary>
        ///     Method called when the game object is added to the game.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                // All five subscriptions share one try block. An exception on any of them leaves
                // the later ones unsubscribed while the earlier ones stay active.
                WinUpdatedSignal.AddListener(OnWinUpdated);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                ForceCashoutSignal.AddListener(OnForceCashout);
                CreditChangedSignal.AddListener(OnChangeCredit);
                // Subscribes to the view's own signal, so _view must already be injected when
                // OnRegister runs.
                _view.CountingFinishedSignal.AddListener(OnCountingFinished);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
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
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                ForceCashoutSignal.RemoveListener(OnForceCashout);
                CreditChangedSignal.RemoveListener(OnChangeCredit);
                _view.CountingFinishedSignal.RemoveListener(OnCountingFinished);
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method that handles the win update.
        /// </summary>
        /// <param name="value">New win value.</param>
        private void OnWinUpdated(long value)
        {
            try
            {
                // Only sets the target and refreshes. Counting itself starts in OnGameStateChanged
                // when a cashing state arrives.
                _view.EndValue = value;
                _view.UpdateCreditDisplay();
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method that handles the counting finished signal.
        /// </summary>
        private void OnCountingFinished()
        {
            try
            {
                // Game flow advances only outside bonus, error and quitting. The credit sync below
                // runs in every case.
                if (!CreditAndWinModel.IsBonus && !GameModel.IsInError && !GameModel.IsQuitting)
                {
                    // The flag is consumed: StartPlaySignal is dispatched and the flag then
                    // cleared, so one cashout leads to one continued play.
                    if (GameModel.ContinuePlayAfterCashout)
                    {
                        StartPlaySignal.Dispatch();
                        GameModel.ContinuePlayAfterCashout = false;
                    }
                    else
                    {
                        ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                    }
                }

                // Aligns the stored credit with the credit the view has been showing once the
                // count ends.
                CreditAndWinModel.CurrentCredit = CreditAndWinModel.ShownCredit;
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method that handles the game state update.
        /// </summary>
        /// <param name="state">Current game state.</param>
        private void OnGameStateChanged(IState state)
        {
            try
            {
                // On CanPlay the target resets to zero. In a gratis round EndValue is left as it
                // was.
                if (state.GameStateType == GameStates.CanPlay && !CreditAndWinModel.IsGratis)
                {
                    _view.EndValue = 0;
                }

                if (state.GameStateType == GameStates.Cashing || state.GameStateType == GameStates.BonusWinCashing)
                {
                    // A zero SumWin starts no count.
                    if (CreditAndWinModel.SumWin != 0)
                    {
                        _view.StartCounting(CreditAndWinModel.SumWin);
                    }
                }

                // From here on the checks read GameModel.CurrentGameState, not the state argument.
                if (GameModel.CurrentGameState == GameStates.ShowWinInBonus || GameModel.CurrentGameState == GameStates.ShowRegularWin)
                {
                    if (CanShowBigWin)
                    {
                        Debug.Log("======== OVDE PROVERA VELICINE DOBITKA ZA BIG WIN ========");
                        // Thresholds are strict and mega is tested first. With TotalBet 10, a
                        // SumWin of 160 dispatches mega, 120 dispatches big, and 100 dispatches
                        // neither.
                        if (CreditAndWinModel.SumWin > 15 * CreditAndWinModel.TotalBet)
                        {
                            MegaWinSignal.Dispatch();
                        }
                        else if (CreditAndWinModel.SumWin > 10 * CreditAndWinModel.TotalBet)
                        {
                            BigWinSignal.Dispatch();
                        }
                    }
                    // Cleared whether or not a signal fired, so a later win-display state before
                    // the next CanPlay does not re-check.
                    CanShowBigWin = false;
                }

                // Every state listed here clears the flag, including CanPlay while in bonus.
                if (GameModel.CurrentGameState == GameStates.ShowSpreadWin
                    || GameModel.CurrentGameState == GameStates.ShowWinBeforeSpread
                    || GameModel.CurrentGameState == GameStates.ShowSpreadWinWithBonus
                    || GameModel.CurrentGameState == GameStates.ShowWinWithScatter
                    || GameModel.CurrentGameState == GameStates.ShowWinWithScatterAndBonus
                    || GameModel.CurrentGameState == GameStates.ShowWinWithScatterAndBonusInBonus
                    || GameModel.CurrentGameState == GameStates.ShowWinWithScatterInBonus
                    || GameModel.CurrentGameState == GameStates.ShowWinWithBonus
                    || GameModel.CurrentGameState == GameStates.ShowWinWithBonusInBonus
                    || GameModel.CurrentGameState == GameStates.BonusFinishedWithWin
                    || GameModel.CurrentGameState == GameStates.BonusFinishedWithScatterWin
                    || GameModel.CurrentGameState == GameStates.BonusFinishedWithSpreadWin
                    || GameModel.CurrentGameState == GameStates.BonusFinishedWithSpreadWinAndBonus
                    || (GameModel.CurrentGameState == GameStates.CanPlay && GameModel.IsInBonus))
                {
                    CanShowBigWin = false;
                    // For RingsMagic, only ShowWinWithBonus runs a threshold check, and it ignores
                    // CanShowBigWin, which was just cleared. The other branches only log.
                    if (GameModel.GameId == GameIds.RingsMagic)
                    {
                        if (GameModel.CurrentGameState == GameStates.ShowSpreadWin)
                        {
                            Debug.Log("======== GameModel.CurrentGameState == Enums.GameStates.ShowSpreadWin ========");
                        }
                        else if(GameModel.CurrentGameState == GameStates.ShowWinBeforeSpread)
                        {
                            Debug.Log("======== GameModel.CurrentGameState == Enums.GameStates.ShowWinBeforeSpread ========");
                        }
                        else if (GameModel.CurrentGameState == GameStates.ShowSpreadWinWithBonus)
                        {
                            Debug.Log("======== GameModel.CurrentGameState == Enums.GameStates.ShowSpreadWinWithBonus ========");
                        }
                        else if (GameModel.CurrentGameState == GameStates.ShowWinWithScatter)
                        {
                            Debug.Log("======== GameModel.CurrentGameState == Enums.GameStates.ShowWinWithScatter ========");
                        }
                        else if (GameModel.CurrentGameState == GameStates.ShowWinWithScatterAndBonus)
                        {
                            Debug.Log("======== GameModel.CurrentGameState == Enums.GameStates.ShowWinWithScatterAndBonus ========");
                        }
                        else if (GameModel.CurrentGameState == GameStates.ShowWinWithScatterAndBonusInBonus)
                        {
                            Debug.Log("======== GameModel.CurrentGameState == Enums.GameStates.ShowWinWithScatterAndBonusInBonus ========");
                        }
                        else if (GameModel.CurrentGameState == GameStates.ShowWinWithScatterInBonus)
                        {
                            Debug.Log("======== GameModel.CurrentGameState == Enums.GameStates.ShowWinWithScatterInBonus ========");
                        }
                        else if (GameModel.CurrentGameState == GameStates.ShowWinWithBonus)
                        {
                            Debug.Log("======== GameModel.CurrentGameState == Enums.GameStates.ShowWinWithBonus ========");
                            // Same strict 15x and 10x thresholds as the flag-guarded check above.
                            if (CreditAndWinModel.SumWin > 15 * CreditAndWinModel.TotalBet)
                            {
                                MegaWinSignal.Dispatch();
                            }
                            else if (CreditAndWinModel.SumWin > 10 * CreditAndWinModel.TotalBet)
                            {
                                BigWinSignal.Dispatch();
                            }
                        }
                        else if (GameModel.CurrentGameState == GameStates.ShowWinWithBonusInBonus)
                        {
                            Debug.Log("======== GameModel.CurrentGameState == Enums.GameStates.ShowWinWithBonusInBonus ========");
                        }
                    }
                }

                // Runs after the clearing blocks, so a CanPlay state leaves the flag true even
                // when the in-bonus CanPlay case cleared it above.
                if(state.GameStateType == GameStates.CanPlay)
                {
                    CanShowBigWin = true;
                }
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method that handles the force cashout signal.
        /// </summary>
        private void OnForceCashout()
        {
            try
            {
                // Stops the view's count at once.
                _view.ForceStopCounting();
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        /// <summary>
        ///     Method that handles the credit changed signal.
        /// </summary>
        private void OnChangeCredit()
        {
            try
            {
                // Refreshes the bet type only; EndValue keeps whatever OnWinUpdated or
                // OnGameStateChanged last set.
                _view.CurrentBetType = CreditAndWinModel.BetType;
                _view.UpdateCreditDisplay();
            }
            catch (System.Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
