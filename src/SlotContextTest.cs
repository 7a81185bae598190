/*
 * Routes the application-start and play-start signals to their test command classes and binds
 * IUnityLogger to ConsoleUnityLogger as one shared instance, then lets the base context add the
 * rest of its bindings.
 */
using Assets.Scripts._Controllers.Commands;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Utilities;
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
            commandBinder.Bind<StartApplicationSignal>().To<TestStartApplicationCommand>();
            commandBinder.Bind<StartPlaySignal>().To<TestStartPlayCommand>();
            injectionBinder.Bind<IUnityLogger>().To<ConsoleUnityLogger>().ToSingleton();

            base.mapBindings();
        }
    }
}
