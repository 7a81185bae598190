/*
 * Controls the main double-up button, which starts the red/black round after a win. Game-state
 * changes enable it in the winning states unless auto-play is on, ShowDoubleUpButtonSignal shows
 * or hides it, and a start-button click disables it. A click sets GameModel.IsInDoubleUp.
 * Depending on the current state, it then either proposes the result before starting red/black or
 * starts red/black directly, and finally disables the button and plays a click sound. While
 * IsInDoubleUp stays true, later clicks do nothing.
 */
namespace Assets.Scripts._Views.Mediators.Buttons
{
    using System;

    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts._Models;
    using Assets.Scripts._Views.UIs.Buttons;
    using Assets.Scripts.Dtos;
    using Assets.Scripts.Enums;
    using Assets.Scripts.GameStates;
    using Assets.Scripts.Utilities;

    using strange.extensions.mediation.impl;

    public class DoubleUpButtonUIMediator : ButtonUIMediator
    {
        #region Properties and Fields

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public RedBlackStartSignal RedBlackStartSignal { get; set; }

        [Inject]
        public ShowDoubleUpButtonSignal ShowDoubleUpButtonSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public ProposeResultAndStartRedBlackSignal ProposeResultAndStartRedBlackSignal { get; set; }
        
        [Inject]
        public StartButtonClickedSignal StartButtonClickedSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }
        
        [Inject]
        public DoubleUpButtonUI View
        {
            set
            {
                this.buttonView = value;
            }
        }

        #endregion

        #region Public, specifically defined

        public override void OnRegister()
        {
            try
            {
                this.buttonView.Initialize();

                this.buttonView.ButtonClickedSignal.AddListener(this.OnButtonClicked);
                this.GameStateChangedSignal.AddListener(this.OnGameStateChanged);
                this.ShowDoubleUpButtonSignal.AddListener(this.OnShowDoubleUpButton);
                this.StartButtonClickedSignal.AddListener(this.OnStartButtonClicked);
                
                base.OnRegister();
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                this.buttonView.ButtonClickedSignal.RemoveListener(this.OnButtonClicked);
                this.GameStateChangedSignal.RemoveListener(this.OnGameStateChanged);
                this.ShowDoubleUpButtonSignal.RemoveListener(this.OnShowDoubleUpButton);
                this.StartButtonClickedSignal.RemoveListener(this.OnStartButtonClicked);
                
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
        /// In auto-play the state change is ignored and the button keeps its state. Otherwise it is
        /// enabled for FirstHandAllWin, FirstHandWin and SecondHandWin, and for ShowRegularWin when
        /// there are fewer than two gratis turns; every other state disables it. Example:
        /// ShowRegularWin with GratisTurns 1 enables the button, while GratisTurns 2 disables it.
        /// </summary>
        private void OnGameStateChanged(IState state)
        {
            try
            {
                if (!this.GameModel.IsInAutoPlay)
                {
                    var enable = (state.GameStateType == GameStates.ShowRegularWin && this.CreditAndWinModel.GratisTurns < 2) ||
                                 state.GameStateType == GameStates.FirstHandAllWin || 
                                 state.GameStateType == GameStates.FirstHandWin || 
                                 state.GameStateType == GameStates.SecondHandWin;

                    this.buttonView.Enable(enable);                    
                }
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }
        
        /// <summary>
        /// Hiding always disables the button. Showing enables it only outside auto-play; in
        /// auto-play the button is left unchanged.
        /// </summary>
        private void OnShowDoubleUpButton(bool show)
        {
            try
            {
                if (show)
                {
                    if (!this.GameModel.IsInAutoPlay)
                    {
                        this.buttonView.Enable(true);
                    }
                }
                else
                {
                    this.buttonView.Enable(false);
                }
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Ignored while a double-up is already running or while the game is quitting or in error.
        /// </summary>
        private void OnButtonClicked()
        {
            try
            {
                if (!this.GameModel.IsInDoubleUp && !this.GameModel.IsQuitting && !this.GameModel.IsInError)
                {
                    // Set before the signals are dispatched, so their listeners already see the
                    // game in double-up.
                    this.GameModel.IsInDoubleUp = true;

                    // The three hand-win states go through ProposeResultAndStartRedBlackSignal.
                    // Any other state, such as ShowRegularWin, starts red/black directly with
                    // true.
                    if (this.GameModel.CurrentGameState == GameStates.FirstHandWin || 
                        this.GameModel.CurrentGameState == GameStates.FirstHandAllWin ||
                        this.GameModel.CurrentGameState == GameStates.SecondHandWin)
                    {
                        this.ProposeResultAndStartRedBlackSignal.Dispatch();
                    } 
                    else
                    {
                        this.RedBlackStartSignal.Dispatch(true);
                    }

                    this.buttonView.Enable(false);
                    // The click sound is dispatched after the red/black signal and after the
                    // button is disabled.
                    this.PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.ClickOnGambler});
                }
            }
            catch (Exception exception)
            {
                this.UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// A start-button click disables the button whatever the game state or auto-play setting.
        /// </summary>
        private void OnStartButtonClicked()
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

        #endregion
    }
}
