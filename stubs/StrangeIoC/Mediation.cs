// Stand-in (replacement) for StrangeIoC: views, mediators and the mediation binder.
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public interface IMediationBinding
    {
        IMediationBinding To<T>();
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
    }
}

namespace strange.extensions.mediation.impl
{
    using strange.extensions.mediation.api;

    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }

    // A view registers with the context of the nearest ContextView (its own object, then up the parents) in Start, after the
    // view's own Start has made its signals (views call base.Start() last); a view whose Start does not reach this one
    // registers at the end of its first frame.
    public class View : MonoBehaviour
    {
        internal Mediator mediator;
        bool registered;

        protected virtual void Awake() { StartCoroutine(RegisterLate()); }

        IEnumerator RegisterLate()
        {
            yield return null;
            Register();
        }

        protected virtual void Start() { Register(); }

        void Register()
        {
            if (registered) return;
            registered = true;
            for (var t = transform; t != null; t = t.parent)
            {
                var contextView = t.GetComponent<ContextView>();
                if (contextView == null) continue;
                if (contextView.context is MVCSContext context) context.Register(this);
                else contextView.pending.Add(this);
                return;
            }
        }

        protected virtual void OnDestroy() { mediator?.OnRemove(); }
    }

    public class MediationBinding : IMediationBinding
    {
        internal Type mediator;
        public IMediationBinding To<T>() { mediator = typeof(T); return this; }
    }

    public class MediationBinder : IMediationBinder
    {
        readonly IInjectionBinder injectionBinder;
        readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();

        public MediationBinder(IInjectionBinder injectionBinder) { this.injectionBinder = injectionBinder; }

        public IMediationBinding Bind<T>()
        {
            var binding = new MediationBinding();
            bindings.TryAdd(typeof(T), binding);
            return binding;
        }

        internal void Mediate(View view)
        {
            if (!bindings.TryGetValue(view.GetType(), out var binding) || binding.mediator == null) return;
            var mediator = view.GetComponent<Mediator>();
            if (mediator?.GetType() != binding.mediator) mediator = (Mediator)view.gameObject.AddComponent(binding.mediator);
            injectionBinder.Inject(mediator, new[] { view.GetType() }, new object[] { view });
            view.mediator = mediator;
            mediator.OnRegister();
        }
    }
}
