/*
 * Connects the bet button view to the game's signals. A click dispatches ChangeBetSignal, while
 * game-state, auto-play and bonus-start signals decide whether the button is enabled. It extends
 * ButtonUIMediator: the base OnRegister adds the shared ButtonEnableSignal listener, and this
 * class overrides OnButtonEnableSignal to apply that flag without the base auto-play check. Enable
 * decisions read GameModel and CreditAndWinModel when each signal arrives and keep no state of
 * their own. Every handler catches its own exceptions and logs them through UnityLogger, so a
 * failure is not thrown back to the signal's dispatcher.
 */
namespace Assets.Scripts._Views.Mediators.Buttons
{
    using System;

    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts._Models;
    using Assets.Scripts._Views.UIs.Buttons;
    using Assets.Scripts.Enums;
    using Assets.Scripts.GameStates;
    using Assets.Scripts.Utilities;

    using strange.extensions.mediation.impl;

    public class BetButtonUIMediator : ButtonUIMediator
    {
        #region Properties and Fields

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public ChangeBetSignal ChangeBetSignal { get; set; }

        [Inject]
        public AutoPlaySignal AutoPlaySignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public StartBonusSignal StartBonusSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        /// <summary>
        /// Stores the injected view in the inherited buttonView field, so the base class's enable
        /// handler acts on this same bet button; there is no getter.
        /// </summary>
        [Inject]
        public BetButtonUI View
        {
            set
            {
                this.buttonView = value;
            }
        }

        #endregion

        #region Public, specifically defined

        /// <summary>
        /// The view is initialized before its ButtonClickedSignal gets a listener. If any step
        /// throws, the remaining subscriptions and base.OnRegister are skipped and only a log entry
        /// remains.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                this.buttonView.Initialize();

                this.buttonView.ButtonClickedSignal.AddListener(this.OnButtonClicked);
                this.GameStateChangedSignal.AddListener(this.OnGameStateChanged);
                this.StartBonusSignal.AddListener(this.OnStartBonus);
                this.AutoPlaySignal.AddListener(this.OnAutoPlay);
                
                // Adds the ButtonEnableSignal listener, which calls this class's override of
                // OnButtonEnableSignal rather than the base version.
                base.OnRegister();
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Removes the four listeners added in OnRegister, then lets the base remove
        /// ButtonEnableSignal. An exception part way leaves the later listeners attached.
        /// </summary>
        public override void OnRemove()
        {
            try
            {
                this.buttonView.ButtonClickedSignal.RemoveListener(this.OnButtonClicked);
                this.GameStateChangedSignal.RemoveListener(this.OnGameStateChanged);
                this.StartBonusSignal.RemoveListener(this.OnStartBonus);
                this.AutoPlaySignal.RemoveListener(this.OnAutoPlay);
                
                base.OnRemove();
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// While auto-play, a GameModel bonus or a CreditAndWinModel bonus is active, state changes
        /// leave the button as it is. Otherwise the button is enabled only in CanPlay,
        /// FirstHandNoWin or SecondHandNoWin and disabled in every other state. Example:
        /// FirstHandWin with no auto-play and no bonus disables it.
        /// </summary>
        private void OnGameStateChanged(IState state)
        {
            try
            {
                if (!this.GameModel.IsInAutoPlay &&
                    !this.GameModel.IsInBonus &&
                    !this.CreditAndWinModel.IsBonus)
                {
                    this.buttonView.Enable(state.GameStateType == GameStates.CanPlay ||
                                   state.GameStateType == GameStates.FirstHandNoWin ||
                                   state.GameStateType == GameStates.SecondHandNoWin);
                }
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Turning auto-play on always disables the button. Turning it off re-enables it only when
        /// the current state is one of the three playable states and neither bonus flag is set;
        /// otherwise the button keeps its current state.
        /// </summary>
        private void OnAutoPlay(bool isAutoPlay)
        {
            try
            {
                if (isAutoPlay)
                {
                    this.buttonView.Enable(false);
                }

                if (!isAutoPlay)
                {
                    if (this.GameModel.CurrentGameState == GameStates.CanPlay ||
                        this.GameModel.CurrentGameState == GameStates.FirstHandNoWin ||
                        this.GameModel.CurrentGameState == GameStates.SecondHandNoWin)
                    {
                        if (!this.GameModel.IsInBonus && !this.CreditAndWinModel.IsBonus)
                        {
                            this.buttonView.Enable(true);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Disables the button whatever the state. OnGameStateChanged cannot re-enable it while a
        /// bonus flag is set, but OnAutoPlay and OnButtonEnableSignal can.
        /// </summary>
        private void OnStartBonus()
        {
            try
            {
                this.buttonView.Enable(false);
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Dispatches with no payload; the bet change itself is left to the signal's listeners.
        /// </summary>
        private void OnButtonClicked()
        {
            try
            {
                this.ChangeBetSignal.Dispatch();
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Applies the ButtonEnableSignal flag directly, even during auto-play, unlike the base
        /// version, which filters on GameModel.
        /// </summary>
        public override void OnButtonEnableSignal(bool isEnabled)
        {
            try
            {
                this.buttonView.Enable(isEnabled);
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        #endregion
    }
}
