/*
 * Configures the strange MVCS context shared by the slot games. mapBindings registers the models
 * and services as singletons, one IState singleton per listed GameStates name, the signals that
 * run commands, the signals other code injects, and each view type's mediator. Commands run when
 * their signal is dispatched, states are found by name, and mediators attach when their views
 * register with the context.
 */
using Assets.Scripts._Controllers.Commands;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Mediators.Buttons;
using Assets.Scripts._Views.Mediators.Core;
using Assets.Scripts._Views.Mediators.Dialogs;
using Assets.Scripts._Views.Mediators.Labels;
using Assets.Scripts._Views.Signals;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts._Views.UIs.Dialogs;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.GameStates;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Slot_Assets.Scripts._Controllers.Commands;
using Assets.Slot_Assets.Scripts._Views.Mediators.Core;
using Assets.Slot_Assets.Scripts._Views.UIs.Core;
using Assets.Slot_Assets.Scripts.TCP;
using BestHTTP.WebSocket;
using strange.extensions.context.impl;
using UnityEngine;

namespace Assets.Scripts
{
    // What every game binds; a game context binds its own items first and calls base.mapBindings() last (the first binding stands).
    public class SlotContextBase : MVCSContext
    {
        public SlotContextBase()
        {
        }

        public SlotContextBase(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
        {
        }

        protected override void mapBindings()
        {
            #region Models and services

            // Each model is one shared instance per context, so every command and mediator that
            // injects GameModel, CreditAndWinModel or the others reads and writes the same object,
            // and its state carries from one signal to the next.
            injectionBinder.Bind<GameModel>().ToSingleton();
            injectionBinder.Bind<CreditAndWinModel>().ToSingleton();
            // The poker, red-black, WildWest and Alpinist models are bound in every context built
            // on this class, whichever game it runs.
            injectionBinder.Bind<PokerModel>().ToSingleton();
            injectionBinder.Bind<RedBlackModel>().ToSingleton();
            injectionBinder.Bind<WildWestModel>().ToSingleton();
            injectionBinder.Bind<AlpinistModel>().ToSingleton();
            injectionBinder.Bind<MatrixModel>().ToSingleton();
            // IUnityLogger and UnityLogger are separate keys with separate singletons, so
            // injecting one does not give the other's instance.
            injectionBinder.Bind<IUnityLogger>().To<UnityLogger>().ToSingleton();
            injectionBinder.Bind<UnityLogger>().ToSingleton();
            injectionBinder.Bind<WebSocket>().ToSingleton();
            // Code that injects ITCP gets the TCPClient singleton and depends only on the
            // interface.
            injectionBinder.Bind<ITCP>().To<TCPClient>().ToSingleton();
            injectionBinder.Bind<WebChannelAGameSide>().ToSingleton();
            injectionBinder.Bind<APIParser>().ToSingleton();
            injectionBinder.Bind<PokerParser>().ToSingleton();

            #endregion

            #region States

            // Each state is bound under its GameStates value as a name and looked up by it, e.g.
            // IState named ShowRegularWin resolves to the single ShowWinState; class and name need
            // not match.
            injectionBinder.Bind<IState>().To<CanPlayState>().ToSingleton().ToName(Enums.GameStates.CanPlay);
            injectionBinder.Bind<IState>().To<NoPlayState>().ToSingleton().ToName(Enums.GameStates.NoPlay);
            injectionBinder.Bind<IState>().To<ShowWinState>().ToSingleton().ToName(Enums.GameStates.ShowRegularWin);
            injectionBinder.Bind<IState>().To<BonusFinishedState>().ToSingleton().ToName(Enums.GameStates.BonusFinished);
            injectionBinder.Bind<IState>().To<BonusFinishedWithSpreadWinState>().ToSingleton().ToName(Enums.GameStates.BonusFinishedWithSpreadWin);
            injectionBinder.Bind<IState>().To<BonusFinishedWithSpreadWinAndBonusState>().ToSingleton().ToName(Enums.GameStates.BonusFinishedWithSpreadWinAndBonus);
            injectionBinder.Bind<IState>().To<ShowWinInBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinInBonus);
            injectionBinder.Bind<IState>().To<ShowWinBeforeSpreadState>().ToSingleton().ToName(Enums.GameStates.ShowWinBeforeSpread);
            injectionBinder.Bind<IState>().To<ShowSpreadWinState>().ToSingleton().ToName(Enums.GameStates.ShowSpreadWin);
            injectionBinder.Bind<IState>().To<ShowSpreadWinWithBonusState>().ToSingleton().ToName(Enums.GameStates.ShowSpreadWinWithBonus);
            injectionBinder.Bind<IState>().To<CashingState>().ToSingleton().ToName(Enums.GameStates.Cashing);
            injectionBinder.Bind<IState>().To<BonusWinCashing>().ToSingleton().ToName(Enums.GameStates.BonusWinCashing);

            // Five separate named bindings of EmptyState, so each poker name holds its own
            // instance; because the GameStates aliases share these values, WaitingForHolds,
            // WaitingForInput and the ShowingPlayerWin names resolve here too.
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.FirstHandNoWin);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.FirstHandAllWin);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.FirstHandWin);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.SecondHandWin);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.SecondHandNoWin);
            injectionBinder.Bind<IState>().To<ShowBonusInBonusState>().ToSingleton().ToName(Enums.GameStates.ShowBonusInBonus);
            injectionBinder.Bind<IState>().To<ShowBonusState>().ToSingleton().ToName(Enums.GameStates.ShowBonus);
            injectionBinder.Bind<IState>().To<ShowWinWithBonusInBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithBonusInBonus);
            injectionBinder.Bind<IState>().To<PlayingRegularGameState>().ToSingleton().ToName(Enums.GameStates.PlayingRegularGame);
            injectionBinder.Bind<IState>().To<BonusFinishedWithWinState>().ToSingleton().ToName(Enums.GameStates.BonusFinishedWithWin);
            injectionBinder.Bind<IState>().To<ShowWinWithScatterState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatter);
            injectionBinder.Bind<IState>().To<ShowWinWithBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithBonus);
            injectionBinder.Bind<IState>().To<ShowWinWithScatterAndBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterAndBonus);
            injectionBinder.Bind<IState>().To<BonusFinishedWithScatterWinState>().ToSingleton().ToName(Enums.GameStates.BonusFinishedWithScatterWin);
            injectionBinder.Bind<IState>().To<ShowWinWithScatterInBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterInBonus);
            // These 28 bindings cover all GameStates values but Initialization, EmptyState,
            // CanPlayWithCreditInsufficientForTotalBet and NotEnoughCreditToPlay, which get no
            // state in this method.
            injectionBinder.Bind<IState>().To<ShowWinWithScatterAndBonusInBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterAndBonusInBonus);

            #endregion

            #region Commands

            // Dispatching a signal here runs its bound command; values passed to Dispatch are
            // injected into that command by type.
            commandBinder.Bind<StartPlaySignal>().To<StartPlayCommand>();
            // InSequence starts SetInitialGameValuesCommand only after StartApplicationCommand has
            // finished, after its Release if it retains itself, so initial values are set after
            // the start-up work.
            commandBinder.Bind<StartApplicationSignal>().To<StartApplicationCommand>().To<SetInitialGameValuesCommand>().InSequence();
            commandBinder.Bind<PrepareBonusAndCashoutSignal>().To<PepareBonusAndCashoutCommand>();
            commandBinder.Bind<UpdateHelpFiguresSignal>().To<SetHelpScreenValuesCommand>();
            commandBinder.Bind<StartTransitionSignal>().To<StartTransitionCommand>();
            commandBinder.Bind<AutoPlaySignal>().To<AutoPlayCommand>();
            commandBinder.Bind<ChangeBetSignal>().To<ChangeBetCommand>();
            commandBinder.Bind<ChangeCreditSignal>().To<ChangeCreditCommand>();
            commandBinder.Bind<ChangeDenominationSignal>().To<ChangeDenominationCommand>();
            commandBinder.Bind<ChangeGameStateSignal>().To<ChangeGameStateCommand>();
            commandBinder.Bind<ChangeLineSignal>().To<ChangeLineCommand>();
            commandBinder.Bind<ChangeSpecificLineSignal>().To<ChangeSpecificLineCommand>();
            commandBinder.Bind<ChangeStateToCanPlayAndCountFreeSpinsSignal>().To<ChangeStateToCanPlayAndCountFreeSpinsCommand>();
            commandBinder.Bind<ChangeStateToCanPlaySignal>().To<ChangeStateToCanPlayCommand>();
            commandBinder.Bind<ChangeStateToPlayingSignal>().To<ChangeStateToPlayingCommand>();
            commandBinder.Bind<ChangeStateToShowWinSignal>().To<ChangeStateToShowWinCommand>();
            commandBinder.Bind<ChangeStateToSpreadWinSignal>().To<ChangeStateToSpreadWinCommand>();
            commandBinder.Bind<CleanUpOnExitSignal>().To<CleanUpOnExitCommand>();
            commandBinder.Bind<DismissAndReturnSignal>().To<DismissAndReturnCommand>();
            commandBinder.Bind<DoubleUpEndNoWinSignal>().To<DoubleUpEndNoWinCommand>();
            commandBinder.Bind<DoubleUpEndWithWinSignal>().To<DoubleUpEndWithWinCommand>();
            commandBinder.Bind<DoubleUpStartSignal>().To<DoubleUpStartCommand>();
            commandBinder.Bind<EndGameSignal>().To<EndGameCommand>();
            commandBinder.Bind<ForceCashoutSignal>().To<ForceCashoutCommand>();
            commandBinder.Bind<GetGameMetricsSignal>().To<GetGameMetricsCommand>();
            commandBinder.Bind<GetJackpotSignal>().To<GetJackpotCommand>();
            commandBinder.Bind<GetJackpotScreenValuesSignal>().To<GetJackpotScreenValuesCommand>();
            commandBinder.Bind<GetTotalFreeGamesWinSignal>().To<GetTotalFreeGamesWinCommand>();
            commandBinder.Bind<KeepAliveSignal>().To<KeepAliveCommand>();
            commandBinder.Bind<PrepareBonusSignal>().To<PrepareBonusCommand>();
            commandBinder.Bind<PrepareBonusExitSignal>().To<PrepareBonusExitCommand>();
            commandBinder.Bind<PrepareBonusWithWinSignal>().To<PrepareBonusWithWinCommand>();
            commandBinder.Bind<PrepareBonusWithoutGameEndSignal>().To<PrepareBonusWithoutGameEndCommand>();
            commandBinder.Bind<ProposeResultAndStartRedBlackSignal>().To<ProposeResultAndStartRedBlackCommand>();
            commandBinder.Bind<RedBlackEndNoWinSignal>().To<RedBlackEndNoWinCommand>();
            commandBinder.Bind<RedBlackEndWithWinSignal>().To<RedBlackEndWithWinCommand>();
            commandBinder.Bind<RedBlackProposeResultSignal>().To<RedBlackProposeResultCommand>();
            commandBinder.Bind<RedBlackStartSignal>().To<RedBlackStartCommand>();
            commandBinder.Bind<SetMaxBetSignal>().To<SetMaxBetCommand>();
            commandBinder.Bind<SetMaxLinesSignal>().To<SetMaxLinesCommand>();
            commandBinder.Bind<ShowScatterSignal>().To<ShowScatterCommand>();
            commandBinder.Bind<StartCashoutSignal>().To<StartCashoutCommand>();
            commandBinder.Bind<UpdateFreeGamesWinSignal>().To<UpdateFreeGamesWinCommand>();
            commandBinder.Bind<RecallSignal>().To<RecallCommand>();
            commandBinder.Bind<FillPokerSignal>().To<FillPokerCommand>();
            commandBinder.Bind<RedBlackContinueSignal>().To<RedBlackContinueCommand>();
            commandBinder.Bind<SendPickedScatterSignal>().To<SendPickedScatterCommand>();
            commandBinder.Bind<TestMessageSignal>().To<TestMessageCommand>();

            #endregion

            #region Signals

            // Injected signals are single per context, so a listener a mediator adds and a
            // Dispatch from a command meet on the same object. None of the signals in this region
            // is bound to a command in this method, so only their listeners react to a dispatch.
            injectionBinder.Bind<ApprovedSignal>().ToSingleton();
            injectionBinder.Bind<AutoPlayStartedSignal>().ToSingleton();
            injectionBinder.Bind<BetUpdatedSignal>().ToSingleton();
            injectionBinder.Bind<BigWinSignal>().ToSingleton();
            injectionBinder.Bind<BlockReelsSignal>().ToSingleton();
            injectionBinder.Bind<ButtonEnableSignal>().ToSingleton();
            injectionBinder.Bind<CameraFinishedSignal>().ToSingleton();
            injectionBinder.Bind<CameraStartedSignal>().ToSingleton();
            injectionBinder.Bind<ChangeMozaicSignal>().ToSingleton();
            injectionBinder.Bind<CleanupSignal>().ToSingleton();
            injectionBinder.Bind<ContinueAutoPlay>().ToSingleton();
            injectionBinder.Bind<ContinueBonusSignal>().ToSingleton();
            injectionBinder.Bind<ContinueKeepAliveSignal>().ToSingleton();
            injectionBinder.Bind<ContinueShowWinSignal>().ToSingleton();
            injectionBinder.Bind<CreditChangedSignal>().ToSingleton();
            injectionBinder.Bind<CreditUpdatedSignal>().ToSingleton();
            injectionBinder.Bind<DoubleUpUpdatedSignal>().ToSingleton();
            injectionBinder.Bind<EnableDoubleUpButtonsSignal>().ToSingleton();
            injectionBinder.Bind<EnableStartButton>().ToSingleton();
            injectionBinder.Bind<ExitBonusTransitionSignal>().ToSingleton();
            injectionBinder.Bind<FadeInSignal>().ToSingleton();
            injectionBinder.Bind<FinishBonusSignal>().ToSingleton();
            injectionBinder.Bind<ForceAllReelsStoppedSignal>().ToSingleton();
            injectionBinder.Bind<FreeSpinsUpdatedSignal>().ToSingleton();
            injectionBinder.Bind<GameStateChangedSignal>().ToSingleton();
            injectionBinder.Bind<HideFreeSpinsSignal>().ToSingleton();
            injectionBinder.Bind<HideLineSignal>().ToSingleton();
            injectionBinder.Bind<HidePegasusSignal>().ToSingleton();
            injectionBinder.Bind<HidePopupSignal>().ToSingleton();
            injectionBinder.Bind<HideSettingsSignal>().ToSingleton();
            injectionBinder.Bind<HideShopSignal>().ToSingleton();
            injectionBinder.Bind<JackpotUpdatedSignal>().ToSingleton();
            injectionBinder.Bind<LineUpdatedSignal>().ToSingleton();
            injectionBinder.Bind<LogErrorSignal>().ToSingleton();
            injectionBinder.Bind<MegaWinSignal>().ToSingleton();
            injectionBinder.Bind<MoneyUpdatedSignal>().ToSingleton();
            injectionBinder.Bind<MoveCameraSignal>().ToSingleton();
            injectionBinder.Bind<MoveCameraToBottomSignal>().ToSingleton();
            injectionBinder.Bind<MuteSignal>().ToSingleton();
            injectionBinder.Bind<NewFreeSpinsCountSignal>().ToSingleton();
            injectionBinder.Bind<PlaySoundSignal>().ToSingleton();
            injectionBinder.Bind<PrepareGameExitSignal>().ToSingleton();
            injectionBinder.Bind<PrepareWildWestSignal>().ToSingleton();
            injectionBinder.Bind<PullSignal>().ToSingleton();
            injectionBinder.Bind<RatioUpdatedSignal>().ToSingleton();
            injectionBinder.Bind<ReconnectSignal>().ToSingleton();
            injectionBinder.Bind<RedBlackApprovedSignal>().ToSingleton();
            injectionBinder.Bind<RedBlackCollectButtonEnableSignal>().ToSingleton();
            injectionBinder.Bind<RedBlackGambleAttemptsSignal>().ToSingleton();
            injectionBinder.Bind<RedBlackIllegalBetSignal>().ToSingleton();
            injectionBinder.Bind<RedBlackSelectedSignal>().ToSingleton();
            injectionBinder.Bind<ResetKeepAliveTimerSignal>().ToSingleton();
            injectionBinder.Bind<ResetMuteStopSoundsSignal>().ToSingleton();
            injectionBinder.Bind<SetFinalHelicopterSymbolsSignal>().ToSingleton();
            injectionBinder.Bind<SetUpScatterSignal>().ToSingleton();
            injectionBinder.Bind<ShowDoubleUpButtonSignal>().ToSingleton();
            injectionBinder.Bind<ShowDoubleUpInfoMessageSignal>().ToSingleton();
            injectionBinder.Bind<ShowDoubleUpScreenSignal>().ToSingleton();
            injectionBinder.Bind<ShowInfoLineMessageSignal>().ToSingleton();
            injectionBinder.Bind<ShowInfoLineSignal>().ToSingleton();
            injectionBinder.Bind<ShowJackpotWinFinishedSignal>().ToSingleton();
            injectionBinder.Bind<ShowJackpotWinSignal>().ToSingleton();
            injectionBinder.Bind<ShowLinesSignal>().ToSingleton();
            injectionBinder.Bind<ShowPopupSignal>().ToSingleton();
            injectionBinder.Bind<ShowPreShopSignal>().ToSingleton();
            injectionBinder.Bind<ShowScatterPopupSignal>().ToSingleton();
            injectionBinder.Bind<ShowSettingsSignal>().ToSingleton();
            injectionBinder.Bind<ShowShopSignal>().ToSingleton();
            injectionBinder.Bind<ShowWaitPopupSignal>().ToSingleton();
            injectionBinder.Bind<ShowWinningInfoSignal>().ToSingleton();
            injectionBinder.Bind<SoundLevelChanged>().ToSingleton();
            injectionBinder.Bind<SpeedUpSpreadSymbolsSignal>().ToSingleton();
            injectionBinder.Bind<SpreadSymbolsSignal>().ToSingleton();
            injectionBinder.Bind<StartBonusSignal>().ToSingleton();
            injectionBinder.Bind<StartBonusTransitionSignal>().ToSingleton();
            injectionBinder.Bind<StartButtonClickedSignal>().ToSingleton();
            injectionBinder.Bind<StartJackpotSignal>().ToSingleton();
            injectionBinder.Bind<StopAutoPlaySignal>().ToSingleton();
            injectionBinder.Bind<StopSoundSignal>().ToSingleton();
            injectionBinder.Bind<StopWheelsSignal>().ToSingleton();
            injectionBinder.Bind<SwitchInterfaceSignal>().ToSingleton();
            injectionBinder.Bind<SwitchJackpotSignal>().ToSingleton();
            injectionBinder.Bind<SwitchSpecialLinesSignal>().ToSingleton();
            injectionBinder.Bind<ToggleAutoPlaySignal>().ToSingleton();
            injectionBinder.Bind<TotalBetUpdatedSignal>().ToSingleton();
            injectionBinder.Bind<TotalFreeGamesWinUpdatedSignal>().ToSingleton();
            injectionBinder.Bind<UpdateBetCounterSignal>().ToSingleton();
            injectionBinder.Bind<UpdateFixedMatrixSignal>().ToSingleton();
            injectionBinder.Bind<UpdateHelpScreen>().ToSingleton();
            injectionBinder.Bind<UpdateSymbolMatrixSignal>().ToSingleton();
            injectionBinder.Bind<UpdateWinCounterSignal>().ToSingleton();
            injectionBinder.Bind<UsersStopedReels>().ToSingleton();
            injectionBinder.Bind<WinUpdatedSignal>().ToSingleton();

            #endregion

            #region Views

            // Each view instance that registers with this context gets its own mediator of the
            // bound type, e.g. two AutoButtonUI objects get two AutoButtonUIMediators; an unbound
            // view type gets none.
            mediationBinder.Bind<AutoButtonUI>().To<AutoButtonUIMediator>();
            mediationBinder.Bind<BetButtonUI>().To<BetButtonUIMediator>();
            mediationBinder.Bind<CollectButtonUI>().To<CollectButtonUIMediator>();
            mediationBinder.Bind<ContinueButtonUI>().To<ContinueButtonUIMediator>();
            mediationBinder.Bind<CreditButtonUI>().To<CreditButtonUIMediator>();
            mediationBinder.Bind<DoubleUpButtonNoUI>().To<DoubleUpButtonNoUIMediator>();
            mediationBinder.Bind<DoubleUpButtonUI>().To<DoubleUpButtonUIMediator>();
            mediationBinder.Bind<DoubleUpButtonYesUI>().To<DoubleUpButtonYesUIMediator>();
            mediationBinder.Bind<ExitButtonUI>().To<ExitButtonUIMediator>();
            mediationBinder.Bind<ExitNoButtonUI>().To<ExitNoButtonUIMediator>();
            mediationBinder.Bind<ExitYesButtonUI>().To<ExitYesButtonUIMediator>();
            mediationBinder.Bind<HelpButtonUI>().To<HelpButtonUIMediator>();
            mediationBinder.Bind<LineButtonUI>().To<LineButtonUIMediator>();
            mediationBinder.Bind<MaxbetButtonUI>().To<MaxbetButtonUIMediator>();
            mediationBinder.Bind<MenuButtonUI>().To<MenuButtonUIMediator>();
            mediationBinder.Bind<ReconnectButtonUI>().To<ReconnectButtonUIMediator>();
            mediationBinder.Bind<RedBlackButtonUI>().To<RedBlackButtonUIMediator>();
            mediationBinder.Bind<RetryButtonUI>().To<RetryButtonUIMediator>();
            mediationBinder.Bind<SettingsButtonUI>().To<SettingsButtonUIMediator>();
            mediationBinder.Bind<ShopButtonUI>().To<ShopButtonUIMediator>();
            mediationBinder.Bind<SoundButtonUI>().To<SoundButtonUIMediator>();
            mediationBinder.Bind<StartButtonUI>().To<StartButtonUIMediator>();
            mediationBinder.Bind<ChangeDenominationButtonUI>().To<ChangeDenominationUIMediator>();
            mediationBinder.Bind<AutoPlayerUI>().To<AutoPlayerUIMediator>();
            mediationBinder.Bind<BackgroundUI>().To<BackgroundUIMediator>();
            mediationBinder.Bind<BonusDoubleUI>().To<BonusDoubleUIMediator>();
            mediationBinder.Bind<BonusUI>().To<BonusUIMediator>();
            // CameraUI's position is also the centre of Show's on-screen window.
            mediationBinder.Bind<CameraUI>().To<CameraUIMediator>();
            // The cards numbered by Card.Initialize are the Card children of a DoubleUpUI.
            mediationBinder.Bind<DoubleUpUI>().To<DoubleUpUIMediator>();
            mediationBinder.Bind<FadeUI>().To<FadeUIMediator>();
            mediationBinder.Bind<FaultMessagesHandlerUI>().To<FaultMessagesHandlerUIMediator>();
            mediationBinder.Bind<GameCoreUI>().To<GameCoreUIMediator>();
            mediationBinder.Bind<HelpUI>().To<HelpUIMediator>();
            mediationBinder.Bind<InfoLineUI>().To<InfoLineUIMediator>();
            mediationBinder.Bind<InputUI>().To<InputUIMediator>();
            mediationBinder.Bind<InterfaceUI>().To<InterfaceUIMediator>();
            mediationBinder.Bind<JackpotScreenUI>().To<JackpotScreenUIMediator>();
            mediationBinder.Bind<JackpotUI>().To<JackpotUIMediator>();
            mediationBinder.Bind<LineNumbersUI>().To<LineNumbersUIMediator>();
            mediationBinder.Bind<LinesUI>().To<LinesUIMediator>();
            mediationBinder.Bind<PegasusUI>().To<PegasusUIMediator>();
            // Show reads a RedBlackUI's CurrentCard child and its HistoryCard children in
            // CardIndex order.
            mediationBinder.Bind<RedBlackUI>().To<RedBlackUIMediator>();
            // Show prints the matrix a ReelUI holds in SymbolMatix, row by row.
            mediationBinder.Bind<ReelUI>().To<ReelUIMediator>();
            mediationBinder.Bind<SoundManagerUI>().To<SoundManagerUIMediator>();
            mediationBinder.Bind<CounterUI>().To<CounterUIMediator>();
            // UpperScreensUI lives in the Slot_Assets namespace but is bound like the others; its
            // ChangeScreen shows one child at a time.
            mediationBinder.Bind<UpperScreensUI>().To<UpperScreensUIMediator>();
            mediationBinder.Bind<LoaderUI>().To<LoaderUIMediator>();
            mediationBinder.Bind<PopupUI>().To<PopupUIMediator>();
            mediationBinder.Bind<PreShopUI>().To<PreShopUIMediator>();
            mediationBinder.Bind<SettingsUI>().To<SettingsUIMediator>();
            mediationBinder.Bind<ShopUI>().To<ShopUIMediator>();
            mediationBinder.Bind<WaitPopupUI>().To<WaitPopupUIMediator>();
            mediationBinder.Bind<BetLabelUI>().To<BetLabelUIMediator>();
            mediationBinder.Bind<BonusLabelUI>().To<BonusLabelUIMediator>();
            mediationBinder.Bind<CreditLabelUI>().To<CreditLabelUIMediator>();
            mediationBinder.Bind<DoubleUpLabelUI>().To<DoubleUpLabelUIMediator>();
            mediationBinder.Bind<DoubleUpWinLabelUI>().To<DoubleUpWinLabelUIMediator>();
            mediationBinder.Bind<GambleAttemptsLabelUI>().To<GambleAttemptsLabelUIMediator>();
            mediationBinder.Bind<JackpotLabelUI>().To<JackpotLabelUIMediator>();
            mediationBinder.Bind<LineLabelUI>().To<LineLabelUIMediator>();
            mediationBinder.Bind<RedBlackWinLabelUI>().To<RedBlackWinLabelUIMediator>();
            mediationBinder.Bind<TotalBetLabelUI>().To<TotalBetLabelUIMediator>();
            mediationBinder.Bind<WinLabelUI>().To<WinLabelUIMediator>();
            // RatioLabelUI is paired with RatioUIMediator; a view and its mediator are matched
            // only by these lines, not by name.
            mediationBinder.Bind<RatioLabelUI>().To<RatioUIMediator>();

            #endregion
        }
    }
}
