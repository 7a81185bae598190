// Stand-in (replacement) for StrangeIoC: contexts (Start runs mapBindings, then mediates the views already awake) and ContextView.
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public interface IContext
    {
        IContext Start();
    }
}

namespace strange.extensions.context.impl
{
    public class ContextView : MonoBehaviour
    {
        internal readonly List<View> pending = new List<View>();
        public IContext context { get; set; }
    }

    public class MVCSContext : IContext
    {
        readonly MonoBehaviour contextView;

        public ICrossContextInjectionBinder injectionBinder { get; set; }
        public ICommandBinder commandBinder { get; set; }
        public IMediationBinder mediationBinder { get; set; }

        public MVCSContext() : this(null, false) { }

        // The view's Awake calls Start itself, so autoStartup starts nothing here.
        public MVCSContext(MonoBehaviour view, bool autoStartup)
        {
            contextView = view;
            injectionBinder = new InjectionBinder();
            commandBinder = new SignalCommandBinder(injectionBinder);
            mediationBinder = new MediationBinder(injectionBinder);
        }

        public virtual IContext Start()
        {
            // Only mapBindings runs here; StrangeIoC's Start also calls postBindings and, when
            // auto-starting, Launch, and this stub has neither.
            mapBindings();
            if (contextView is ContextView view)
            {
                foreach (var v in view.pending.ToArray()) Register(v);
                view.pending.Clear();
            }
            return this;
        }

        protected virtual void mapBindings() { }

        internal void Register(View view) { ((MediationBinder)mediationBinder).Mediate(view); }
    }
}
