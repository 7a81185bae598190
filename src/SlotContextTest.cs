using Assets.Scripts._Controllers.Commands;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.GameStates;
using UnityEngine;

namespace Assets.Scripts
{
    public class SlotContextTest : SlotContextBase
    {
        public SlotContextTest()
        {
        }

        public SlotContextTest(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
        {
        }

        protected override void mapBindings()
        {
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
            injectionBinder.Bind<IState>().To<ShowWinWithScatterAndBonusInBonusState>().ToSingleton().ToName(Enums.GameStates.ShowWinWithScatterAndBonusInBonus);

            commandBinder.Bind<StartApplicationSignal>().To<TestStartApplicationCommand>();
            commandBinder.Bind<StartPlaySignal>().To<TestStartPlayCommand>();

            base.mapBindings();
        }
    }
}
