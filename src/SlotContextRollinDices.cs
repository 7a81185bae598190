/*
 * Sets up the StrangeIoC bindings for the RollinDices slot variant. Each Enums.GameStates key is
 * still registered, but only PlayingRegularGame and ShowWinWithScatter get dedicated state
 * classes. The other fourteen keys resolve to EmptyState. The RollinDicesUI view is paired with
 * its mediator, and StartPlaySignal is wired to StartPlayCommand. The base mapping runs after
 * these entries.
 */
using Assets.Scripts._Views.Mediators.Core;
using Assets.Scripts._Controllers.Commands;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.GameStates;
using Assets.Scripts.Enums;
using UnityEngine;
using strange.extensions.injector.api;

namespace Assets.Scripts
{
    public class SlotContextRollinDices : SlotContextBase
    {
        public SlotContextRollinDices() : base()
        {
        }

        
        /// <summary>
        /// Hands the view and autoStartup flag to SlotContextBase unchanged.
        /// </summary>
        public SlotContextRollinDices(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
        {
        }

        /// <summary>
        /// Every key is bound, even those this variant does not use, so a lookup by any GameStates
        /// key still resolves to an IState.
        /// </summary>
        protected override void mapBindings()
        {
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.FirstHandNoWin);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.FirstHandAllWin);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.FirstHandWin);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.SecondHandWin);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.SecondHandNoWin);
            // The bonus-related keys, which get their own classes in the other contexts, are bound
            // to EmptyState here as well.
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowBonusInBonus);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowBonus);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithBonusInBonus);
            // PlayingRegularGameState is one of the two non-empty states in this variant.
            injectionBinder.Bind<IState>().To<PlayingRegularGameState>().ToSingleton().ToName(Enums.GameStates.PlayingRegularGame);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.BonusFinishedWithWin);
            // ShowWinWithScatterState is the other; every binding after this line resolves to
            // EmptyState.
            injectionBinder.Bind<IState>().To<ShowWinWithScatterState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatter);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithBonus);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterAndBonus);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.BonusFinishedWithScatterWin);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterInBonus);
            injectionBinder.Bind<IState>().To<EmptyState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterAndBonusInBonus);
            
            // Pairs the RollinDicesUI view with its mediator.
            mediationBinder.Bind<RollinDicesUI>().To<RollinDicesUIMediator>();
            commandBinder.Bind<StartPlaySignal>().To<StartPlayCommand>();

            // Base bindings are added last.
            base.mapBindings();
        }
    }
}
