/*
 * Keeps the coin display in step with the bet and line, and sequences the game after a scatter.
 * Bet and line updates look up a coin count in GameModel.Hot777Coins, store it as
 * PreviousScatterWin and switch the view texture to it. ShowScatterSignal shows the scatter win
 * texture and arms a two-second timer. When Unity's per-frame Update sees the timer run out, it
 * picks the next game state from the bonus flag, the summed win and the current state.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts.Helpers;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class Tripple7CoinsUIMediator : Mediator
    {
        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }
        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public ShowDoubleUpButtonSignal ShowDoubleUpButtonSignal { get; set; }
        [Inject]
        public StartBonusSignal StartBonusSignal { get; set; }
        [Inject]
        public EndGameSignal EndGameSignal { get; set; }
        [Inject]
        public ShowScatterSignal ShowScatterSignal { get; set; }
        [Inject]
        public PrepareBonusExitSignal PrepareBonusExitSignal { get; set; }
        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public CleanupSignal CleanupSignal { get; set; }
        [Inject]
        public BetUpdatedSignal BetUpdatedSignal { get; set; }
        [Inject]
        public LineUpdatedSignal LineUpdatedSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public Tripple7CoinsUI View
        {
            set { _view = value; }
        }

        private Tripple7CoinsUI _view;
        /// <summary>
        /// Set by OnShowScatter and cleared in Update once the countdown expires; while it is
        /// false, Update does nothing each frame.
        /// </summary>
        private bool _delayedBonusStart;
        private const float BonusStartDelay = 2f;
        /// <summary>
        /// Seconds left on the countdown. It is decremented by frame time and put back to
        /// BonusStartDelay when it expires, so the next armed countdown starts from two seconds
        /// again.
        /// </summary>
        private float _bonusStartDelay = BonusStartDelay;

        public override void OnRegister()
        {
            try
            {
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                ShowScatterSignal.AddListener(OnShowScatter);
                StartBonusSignal.AddListener(OnStartBonus);
                BetUpdatedSignal.AddListener(OnBetUpdated);
                LineUpdatedSignal.AddListener(OnLineUpdated);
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
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                ShowScatterSignal.RemoveListener(OnShowScatter);
                StartBonusSignal.RemoveListener(OnStartBonus);
                BetUpdatedSignal.RemoveListener(OnBetUpdated);
                LineUpdatedSignal.RemoveListener(OnLineUpdated);
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnStartBonus()
        {
            try
            {
                // Only a scatter win of exactly 9 resets the texture to index 0; any other value
                // leaves the display as it is.
                if (CreditAndWinModel.ScatterWin == 9)
                {
                    _view.ChangeTexture(0);
                }
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnGameStateChanged(IState state)
        {
            try
            {
                if (state.GameStateType == Enums.GameStates.CanPlay && CreditAndWinModel.ScatterWin == 9)
                {
                    _view.ChangeTexture(0);
                }
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnShowScatter()
        {
            try
            {
                CleanupSignal.Dispatch();
                _delayedBonusStart = true;

                // The texture changes and buttons are disabled only when the shown index differs
                // from the scatter win; when it already matches, the buttons are untouched but the
                // timer is still armed.
                if (_view.TextureIndex != CreditAndWinModel.ScatterWin)
                {
                    _view.ChangeTexture(CreditAndWinModel.ScatterWin);
                    ButtonEnableSignal.Dispatch(false);
                }
            }
            catch (System.Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnBetUpdated(int bet)
        {
            var coinsAmount = GetNumberOfCoins(bet, CreditAndWinModel.Line);
            CreditAndWinModel.PreviousScatterWin = coinsAmount;
            UpdateTexture(coinsAmount);
        }

        private void OnLineUpdated(int line)
        {
            var coinsAmount = GetNumberOfCoins(CreditAndWinModel.Bet, line);
            CreditAndWinModel.PreviousScatterWin = coinsAmount;
            UpdateTexture(coinsAmount);
        }

        private void UpdateTexture(int coinsAmount)
        {
            if (_view.TextureIndex != coinsAmount)
            {
                _view.ChangeTexture(coinsAmount);
            }
        }

        private int GetNumberOfCoins(int bet, int line)
        {
            // A bet and line pair missing from the table gives 0 coins; finding an entry depends
            // on how Hot777Coins compares two keys built from the same values.
            if (GameModel.Hot777Coins.ContainsKey(new Hot777Coins(bet, line)))
            {
                return GameModel.Hot777Coins[new Hot777Coins(bet, line)];
            }
            return 0;
        }

        /// <summary>
        /// Unity calls Update once per frame on this MonoBehaviour-based mediator, and this is the
        /// only place the armed countdown advances.
        /// </summary>
        private void Update()
        {
            if (_delayedBonusStart)
            {
                // Example: at 60 frames per second each frame subtracts about 0.0167, so the
                // branch below runs after roughly 120 frames.
                _bonusStartDelay -= Time.deltaTime;
                if (_bonusStartDelay < 0f)
                {
                    try
                    {
                        // The timer and flag are reset before the state logic, so an exception
                        // below is logged and the countdown does not run again.
                        _bonusStartDelay = BonusStartDelay;
                        _delayedBonusStart = false;

                        // In a bonus nothing is dispatched when the timer ends; only the reset
                        // above takes effect.
                        if (!CreditAndWinModel.IsBonus)
                        {
                            // A positive summed win leads to ShowRegularWin and shows the
                            // double-up button, unless the current state is one of the two
                            // scatter-in-bonus win states. Otherwise the game returns to CanPlay
                            // and EndGameSignal is dispatched.
                            if (CreditAndWinModel.SumWin > 0 && GameModel.CurrentGameState != Enums.GameStates.ShowWinWithScatterInBonus && GameModel.CurrentGameState != Enums.GameStates.ShowWinWithScatterAndBonusInBonus)
                            {
                                ChangeGameStateSignal.Dispatch(Enums.GameStates.ShowRegularWin);
                                ShowDoubleUpButtonSignal.Dispatch(true);
                            }
                            else
                            {
                                ChangeGameStateSignal.Dispatch(Enums.GameStates.CanPlay);
                                EndGameSignal.Dispatch();
                            }

                            if (GameModel.CurrentGameState == Enums.GameStates.BonusFinishedWithScatterWin)
                            {
                                PrepareBonusExitSignal.Dispatch();
                            }

                            if (GameModel.CurrentGameState == Enums.GameStates.ShowWinWithScatterAndBonus)
                            {
                                ChangeStateToCanPlaySignal.Dispatch();
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
                    }
                }
            }
        }
    }
}
