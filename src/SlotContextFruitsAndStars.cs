/*
 * Registers this slot variant with the dependency-injection framework: mapBindings binds each
 * game-state name to a singleton IState, links FruitsUI to its mediator and routes StartPlaySignal
 * to StartPlayCommand. It then calls the base bindings. The five hand-result names get EmptyState,
 * and the bonus and regular-game names get classes from the FruitsAndStars namespace. The scatter
 * names get shared classes from Assets.Scripts.GameStates. States are later fetched by enum name,
 * so each name that is asked for needs a binding here or in the base.
 */
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts._Controllers.Commands;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.Mediators.Core;
using Assets.Scripts._Views.UIs.Core;
using UnityEngine;

namespace Assets.Scripts {
	public class SlotContextFruitsAndStars : SlotContextBase {
		public SlotContextFruitsAndStars() {
		}

		/// <summary>
		/// Passes the view and the autoStartup flag unchanged to SlotContextBase; this class keeps
		/// no state of its own.
		/// </summary>
		public SlotContextFruitsAndStars(MonoBehaviour view, bool autoStartup)
			: base(view, autoStartup) {
		}

		protected override void mapBindings () {
			// EmptyState fills the hand-result names, so a lookup by any of them still returns an
			// IState. ToSingleton gives each name one shared instance.
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.FirstHandNoWin);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.FirstHandAllWin);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.FirstHandWin);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.SecondHandWin);
			injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.SecondHandNoWin);
			
			// Full namespace names select the FruitsAndStars versions of these states rather than
			// the same-named classes in other namespaces.
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.FruitsAndStars.ShowBonusInBonusState>().ToSingleton().ToName(Enums.GameStates.ShowBonusInBonus);
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.FruitsAndStars.ShowBonusState>().ToSingleton().ToName(Enums.GameStates.ShowBonus);
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.FruitsAndStars.ShowWinWithBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithBonus);
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.FruitsAndStars.ShowWinWithBonusInBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithBonusInBonus);
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.FruitsAndStars.PlayingRegularGameState>().ToSingleton().ToName(Enums.GameStates.PlayingRegularGame);
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.FruitsAndStars.BonusFinishedWithWinState>().ToSingleton().ToName(Enums.GameStates.BonusFinishedWithWin);

			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.ShowWinWithScatterState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatter);
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.ShowWinWithScatterAndBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterAndBonus);
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.BonusFinishedWithScatterWinState>().ToSingleton().ToName(Enums.GameStates.BonusFinishedWithScatterWin);
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.ShowWinWithScatterInBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterInBonus);
			injectionBinder.Bind<IState>().To<Assets.Scripts.GameStates.ShowWinWithScatterAndBonusInBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterAndBonusInBonus);

			mediationBinder.Bind<FruitsUI>().To<FruitsUIMediator>();

			commandBinder.Bind<StartPlaySignal>().To<StartPlayCommand>();

			// The base class registers its bindings only after this variant's bindings.
			base.mapBindings();
		}
	}
}
