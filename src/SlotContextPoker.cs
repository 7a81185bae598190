/*
 * Configures the poker variant, which reverses the slot contexts' pattern. The five hand-result
 * names get real Poker state classes, while the bonus and scatter names map to EmptyState. It
 * makes five signals injectable singletons and ties six signals to their commands, including
 * StartPlaySignal to a poker-specific command. It then pairs card, win-table and to-credit-button
 * views with mediators before the base bindings run.
 */
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts.GameStates.Poker;
using Assets.Scripts._Controllers.Commands;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.Mediators.Buttons;
using Assets.Scripts._Views.Mediators.Core;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts._Views.UIs.Core;
using UnityEngine;

namespace Assets.Scripts {
	public class SlotContextPoker : SlotContextBase {
		public SlotContextPoker() {
		}

		/// <summary>
		/// Forwards the view and autoStartup flag to SlotContextBase.
		/// </summary>
		public SlotContextPoker(MonoBehaviour view, bool autoStartup)
			: base(view, autoStartup) {
		}

		protected override void mapBindings() {
			// The hand-result states come from the imported Poker namespace. Each is a single
			// shared instance looked up by its enum name.
			injectionBinder.Bind<IState>().To<FirstHandNoWinState>().ToSingleton().ToName(Enums.GameStates.FirstHandNoWin);
			injectionBinder.Bind<IState>().To<FirstHandAllWinState>().ToSingleton().ToName(Enums.GameStates.FirstHandAllWin);
			injectionBinder.Bind<IState>().To<FirstHandWinState>().ToSingleton().ToName(Enums.GameStates.FirstHandWin);
			injectionBinder.Bind<IState>().To<SecondHandWinState>().ToSingleton().ToName(Enums.GameStates.SecondHandWin);
			injectionBinder.Bind<IState>().To<SecondHandNoWinState>().ToSingleton().ToName(Enums.GameStates.SecondHandNoWin);
			
			// The bonus and scatter names are bound to EmptyState, so a lookup by any of them
			// returns a state instead of finding no binding.
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowBonusInBonus);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowBonus);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithBonusInBonus);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.BonusFinishedWithWin);

			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatter);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithBonus);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterAndBonus);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.BonusFinishedWithScatterWin);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterInBonus);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterAndBonusInBonus);

			// The full name chooses the shared Assets.Scripts.GameStates class, even though the
			// Poker namespace is also imported.
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.PlayingRegularGameState>().ToSingleton().ToName(Enums.GameStates.PlayingRegularGame);

			// These signals have no command binding. As singletons, every class that injects one
			// gets the same instance, so a dispatch reaches every listener registered on it.
			injectionBinder.Bind<ShowWinTypeSignal>().ToSingleton();
			injectionBinder.Bind<HideCardsSignal>().ToSingleton();
			injectionBinder.Bind<ContinuePokerSignal>().ToSingleton();
			injectionBinder.Bind<ShowJackpotAndCashoutSignal>().ToSingleton();
			injectionBinder.Bind<ShowJackpotAndStartRedBlackSignal>().ToSingleton();

			// StartPlaySignal goes to the poker command here; the slot contexts send it to
			// StartPlayCommand.
			commandBinder.Bind<StartPlaySignal>().To<StartPlayPokerCommand>();
			// Each signal on these lines runs its paired command when dispatched.
			commandBinder.Bind<ProposeResultAndCashoutSignal>().To<ProposeResultAndCashoutCommand>();
			commandBinder.Bind<ProposeResultCashoutAndStartPlaySignal>().To<ProposeResultCashoutAndStartPlayCommand>();
			commandBinder.Bind<ProposeResultNoWinAndStartPlaySignal>().To<ProposeResultNoWinAndStartPlayCommand>();
			commandBinder.Bind<ProposeResultNoWinSignal>().To<ProposeResultNoWinCommand>();
			commandBinder.Bind<EndGameAndStartPlaySignal>().To<EndGameAndStartPlayCommand>();

			// The views that receive a mediator when they appear in this context.
			mediationBinder.Bind<CardUI>().To<CardUIMediator>();
			mediationBinder.Bind<TableWinUI>().To<TableWinUIMediator>();
			mediationBinder.Bind<ToCreditButtonUI>().To<ToCreditButtonUIMediator>();

			// Base bindings are registered after the poker ones.
			base.mapBindings();
		}
	}
}
