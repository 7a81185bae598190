/*
 * Keeps the line button in step with play: a click dispatches ChangeLineSignal, and the button's
 * enabled state and its mask follow game-state changes, autoplay toggles and the start of a bonus.
 * Game-state changes are ignored during autoplay and during a bonus, as reported by either
 * GameModel or CreditAndWinModel, so in those phases only OnAutoPlay and OnStartBonus change the
 * button. The button itself needs CanPlay and lines not already at maximum, while the mask depends
 * on CanPlay alone. All listeners added in OnRegister are removed in OnRemove.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;

namespace Assets.Scripts._Views.Mediators.Buttons
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class LineButtonUIMediator : ButtonUIMediator
    {
        #region Injection

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public ChangeLineSignal ChangeLineSignal { get; set; }

        [Inject]
        public AutoPlaySignal AutoPlaySignal { get; set; }

        [Inject]
        public StartBonusSignal StartBonusSignal { get; set; }

        /// <summary>
        /// Read only for its IsBonus flag, which is checked alongside GameModel.IsInBonus.
        /// </summary>
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject] public LineButtonUI View
        {
            set { buttonView = value; }
        }

        #endregion

        public override void OnRegister()
        {
            try
            {
                buttonView.Initialize();
                buttonView.ButtonClickedSignal.AddListener(OnButtonClicked);

                GameStateChangedSignal.AddListener(OnGameStateChanged);
                StartBonusSignal.AddListener(OnStartBonus);
                AutoPlaySignal.AddListener(OnAutoPlay);

                base.OnRegister();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                buttonView.ButtonClickedSignal.RemoveListener(OnButtonClicked);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                StartBonusSignal.RemoveListener(OnStartBonus);
                AutoPlaySignal.RemoveListener(OnAutoPlay);

                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnGameStateChanged(IState state)
        {
            try
            {
                if (GameModel.IsInAutoPlay)
                {
                    return;
                }

                if (GameModel.IsInBonus || CreditAndWinModel.IsBonus) {
                    return;
                }

                // Example: CanPlay with MaxLines true disables the button but still enables the
                // mask; NoPlay disables both.
                buttonView.Enable((state.GameStateType == GameStates.CanPlay && !GameModel.MaxLines));
                ((LineButtonUI)buttonView).EnableMaskForButtons(state.GameStateType == GameStates.CanPlay);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnAutoPlay(bool isAutoPlay)
        {
            try
            {
                if (isAutoPlay)
                {
                    // Turning autoplay on disables the button and its mask whatever the current
                    // state is.
                    buttonView.Enable(false);
                    ((LineButtonUI)buttonView).EnableMaskForButtons(false);
                }

                // Turning autoplay off gives the same result OnGameStateChanged would for CanPlay,
                // because state changes during autoplay were skipped; in any other state or during
                // a bonus the button stays disabled until the next state change.
                if (!isAutoPlay && GameModel.CurrentGameState == GameStates.CanPlay
                    && !GameModel.IsInBonus && !CreditAndWinModel.IsBonus)
                {
                    buttonView.Enable(!GameModel.MaxLines);
                    ((LineButtonUI)buttonView).EnableMaskForButtons(true);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnStartBonus()
        {
            try
            {
                // A bonus start disables button and mask; state changes during the bonus are
                // ignored, so they stay off until a state change arrives after both bonus flags
                // are clear.
                buttonView.Enable(false);
                ((LineButtonUI)buttonView).EnableMaskForButtons(false);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnButtonClicked()
        {
            try
            {
                ChangeLineSignal.Dispatch();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
