namespace Assets.Scripts._Views.Mediators.Buttons
{
    using System;

    using Assets.Scripts._Controllers.Signals;
    using Assets.Scripts._Models;
    using Assets.Scripts._Views.UIs.Buttons;
    using Assets.Scripts.Enums;

    public class AutoButtonUIMediator : ButtonUIMediator
    {
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public AutoPlaySignal AutoPlaySignal { get; set; }

        [Inject]
        public ToggleAutoPlaySignal ToggleAutoPlaySignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public EnableStartButton EnableStartButton { get; set; }

        [Inject]
        public ProposeResultAndStartRedBlackSignal ProposeResultAndStartRedBlackSignal { get; set; }
        [Inject]
        public RedBlackStartSignal RedBlackStartSignal { get; set; }

        [Inject]
        public ShowDoubleUpButtonSignal ShowDoubleUpButtonSignal { get; set; }

        [Inject]
        public PokerModel PokerModel { get; set; }

        [Inject]
        public AutoButtonUI View
        {
            set { Button = value; }
        }
        public override void OnRegister()
        {
            try
            {
                Button.Initialize();
                (Button as AutoButtonUI).ButtonToggleOnSignal.AddListener(OnButtonToggleOn);
                (Button as AutoButtonUI).ButtonToggleOffSignal.AddListener(OnButtonToggleOff);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                ToggleAutoPlaySignal.AddListener(OnToggleAutoPlay);
                StopAutoPlaySignal.AddListener(OnStopAutoPlay);
                TotalBetUpdatedSignal.AddListener(OnTotalBetUpdated);
                EnableStartButton.AddListener(OnEnableStartButton);
                ProposeResultAndStartRedBlackSignal.AddListener(OnPokerRedBlackStart);
                RedBlackStartSignal.AddListener(OnRegularRedBlackStart);
                ShowDoubleUpButtonSignal.AddListener(OnShowDoubleUpButton);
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
                (Button as AutoButtonUI).ButtonToggleOnSignal.RemoveListener(OnButtonToggleOn);
                (Button as AutoButtonUI).ButtonToggleOffSignal.RemoveListener(OnButtonToggleOff);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                ToggleAutoPlaySignal.RemoveListener(OnToggleAutoPlay);
                StopAutoPlaySignal.RemoveListener(OnStopAutoPlay);
                TotalBetUpdatedSignal.RemoveListener(OnTotalBetUpdated);
                EnableStartButton.RemoveListener(OnEnableStartButton);
                ProposeResultAndStartRedBlackSignal.RemoveListener(OnPokerRedBlackStart);
                RedBlackStartSignal.RemoveListener(OnRegularRedBlackStart);
                ShowDoubleUpButtonSignal.RemoveListener(OnShowDoubleUpButton);
                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnShowDoubleUpButton(bool show)
        {
            if (show == false)
            {
                (Button as AutoButtonUI).IsDelayFinished = true;
                Button.Enable(false);
            }
        }

        private void OnRegularRedBlackStart(bool obj)
        {
            (Button as AutoButtonUI).IsDelayFinished = true;
            Button.Enable(false);
        }

        private void OnPokerRedBlackStart()
        {
            (Button as AutoButtonUI).IsDelayFinished = true;
            Button.Enable(false);
        }

        private void OnGameStateChanged(Scripts.GameStates.IState state)
        {
            try
            {
                if (GameModel.IsQuitting || GameModel.IsInError)
                {
                    return;
                }
                if (state.GameStateType == GameStates.CanPlay)
                {
                    (Button as AutoButtonUI).IsDelayFinished = true;
                }

                Button.Enable(state.GameStateType == GameStates.CanPlay ||
                    state.GameStateType == GameStates.PlayingRegularGame ||
                    state.GameStateType == GameStates.FirstHandNoWin ||
                    state.GameStateType == GameStates.SecondHandNoWin ||
                    state.GameStateType == GameStates.ShowRegularWin);

                if (CreditAndWinModel.CurrentCredit < CreditAndWinModel.TotalBet && CreditAndWinModel.IsGratis == false)
                {
                    (Button as AutoButtonUI).IsDelayFinished = true;
                    Button.Enable(false);
                };
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnToggleAutoPlay()
        {
            try
            {
                (Button as AutoButtonUI).ChangeValue();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnStopAutoPlay()
        {
            try
            {
                if (CreditAndWinModel.CurrentCredit == 0)
                {
                    (Button as AutoButtonUI).IsDelayFinished = true;
                }
                if (CreditAndWinModel.IsBonus || CreditAndWinModel.ScatterWin > 0 || GameModel.CurrentGameState == GameStates.BonusFinished)
                {
                    (Button as AutoButtonUI).IsDelayFinished = true;
                }
                (Button as AutoButtonUI).ChangeValue(false);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnButtonToggleOff()
        {
            try
            {
                GameModel.IsInAutoPlay = false;
                AutoPlaySignal.Dispatch(false);
                (Button as AutoButtonUI).SetButtonValue(false);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnButtonToggleOn()
        {
            try
            {
                if (CreditAndWinModel.CurrentCredit < CreditAndWinModel.TotalBet && CreditAndWinModel.IsGratis == false)
                {
                    Button.Enable(false);
                    return;
                }
                GameModel.IsInAutoPlay = true;
                AutoPlaySignal.Dispatch(true);
                (Button as AutoButtonUI).SetButtonValue(true);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnTotalBetUpdated(int bet)
        {
            try
            {
                if (CreditAndWinModel.CurrentCredit < bet && CreditAndWinModel.IsGratis == false)
                {
                    GameModel.IsInAutoPlay = false;
                    AutoPlaySignal.Dispatch(false);
                    (Button as AutoButtonUI).SetButtonValue(false);
                }
                (Button as AutoButtonUI).IsDelayFinished = true;

                if (CreditAndWinModel.CurrentCredit >= bet || CreditAndWinModel.IsGratis == true)
                {
                    if (GameModel.GameId != GameIds.Poker)
                    {
                        Button.Enable(true);
                    }
                    else
                    {
                        if (PokerModel.CardsToHold.Exists(item => item == 255))
                        {
                            Button.Enable(true);
                        }
                    }

                }
                else
                {
                    Button.Enable(false);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnButtonEnableSignal(bool isEnabled)
        {
            try
            {
                Button.Enable(isEnabled);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnEnableStartButton(bool enable)
        {
            try
            {
                (Button as AutoButtonUI).IsDelayFinished = true;
                if (CreditAndWinModel.CurrentCredit >= CreditAndWinModel.TotalBet && enable)
                {
                    Button.Enable(true);
                }
                else
                {
                    Button.Enable(false);
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
