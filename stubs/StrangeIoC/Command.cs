// Stand-in (replacement) for StrangeIoC: commands bound to signals (payload injected by type, Retain/Release, InSequence).
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
    public interface ICommandBinding
    {
        ICommandBinding To<T>();
        ICommandBinding InSequence();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind<T>();
    }
}

namespace strange.extensions.command.impl
{
    using strange.extensions.command.api;

    public abstract class Command
    {
        bool retained, finished;
        internal Action onFinished;

        public abstract void Execute();
        public void Retain() { retained = true; }
        public void Release() { retained = false; Finish(); }

        internal void Finish()
        {
            if (retained || finished) return;
            finished = true;
            onFinished?.Invoke();
        }
    }

    public class CommandBinding : ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal bool sequence;
        public ICommandBinding To<T>() { commands.Add(typeof(T)); return this; }
        public ICommandBinding InSequence() { sequence = true; return this; }
    }

    // Binding a signal also binds it as a singleton (the instance views and commands inject); the first binding of a signal stands.
    public class SignalCommandBinder : ICommandBinder
    {
        readonly IInjectionBinder injectionBinder;
        readonly HashSet<Type> bound = new HashSet<Type>();

        public SignalCommandBinder(IInjectionBinder injectionBinder) { this.injectionBinder = injectionBinder; }

        public ICommandBinding Bind<T>()
        {
            var binding = new CommandBinding();
            if (!bound.Add(typeof(T))) return binding;
            injectionBinder.Bind<T>().ToSingleton();
            var signal = (BaseSignal)injectionBinder.GetInstance(typeof(T));
            signal.commands = (types, values) => Run(binding, types, values, 0);
            return binding;
        }

        void Run(CommandBinding binding, Type[] types, object[] values, int index)
        {
            if (index >= binding.commands.Count) return;
            var command = (Command)Activator.CreateInstance(binding.commands[index]);
            injectionBinder.Inject(command, types, values);
            if (binding.sequence) command.onFinished = () => Run(binding, types, values, index + 1);
            command.Execute();
            command.Finish();
            if (!binding.sequence) Run(binding, types, values, index + 1);
        }
    }
}
