// Stand-in (replacement) for StrangeIoC: the injection binder (Bind<T>().To<U>().ToSingleton().ToName(x); the first binding of a key and name stands).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace strange.extensions.injector.api
{
    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding ToSingleton();
        IInjectionBinding ToName(object name);
    }

    public interface IInjectionBinder
    {
        IInjectionBinding Bind<T>();
        object GetInstance(Type type, object name = null);
        void Inject(object target, Type[] types = null, object[] values = null);
    }

    public interface ICrossContextInjectionBinder : IInjectionBinder { }
}

namespace strange.extensions.injector.impl
{
    using strange.extensions.injector.api;

    public class InjectionBinding : IInjectionBinding
    {
        internal Type key, concrete;
        internal object name, instance;
        internal bool singleton;
        public IInjectionBinding To<T>() { concrete = typeof(T); return this; }
        public IInjectionBinding ToSingleton() { singleton = true; return this; }
        public IInjectionBinding ToName(object name) { this.name = name; return this; }
    }

    public class InjectionBinder : ICrossContextInjectionBinder
    {
        readonly List<InjectionBinding> bindings = new List<InjectionBinding>();

        public IInjectionBinding Bind<T>()
        {
            var binding = new InjectionBinding { key = typeof(T), concrete = typeof(T) };
            bindings.Add(binding);
            return binding;
        }

        public object GetInstance(Type type, object name = null)
        {
            var binding = bindings.Find(b => b.key == type && Equals(b.name, name));
            // An unbound type throws InvalidOperationException here; StrangeIoC raises its own
            // InjectionException.
            if (binding == null)
                throw new InvalidOperationException("StrangeIoC: nothing is bound to " + type.FullName + (name == null ? "" : " named " + name));
            if (binding.instance != null) return binding.instance;
            // Only a parameterless constructor is used here, while StrangeIoC can also fill
            // constructor parameters by injection.
            var instance = Activator.CreateInstance(binding.concrete, true);
            if (binding.singleton) binding.instance = instance;
            Inject(instance);
            return instance;
        }

        // Fills the [Inject] properties; an unnamed property takes the first given value whose type fits (signal payloads, the mediated view).
        public void Inject(object target, Type[] types = null, object[] values = null)
        {
            foreach (var property in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var inject = property.GetCustomAttribute<Inject>();
                if (inject == null) continue;
                int i = inject.name != null || types == null ? -1 : Array.FindIndex(types, t => property.PropertyType.IsAssignableFrom(t));
                property.SetValue(target, i >= 0 ? values[i] : GetInstance(property.PropertyType, inject.name));
            }
        }
    }
}
