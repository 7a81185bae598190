// Stand-in (replacement) for StrangeIoC: signals (unique listeners, synchronous Dispatch, then the bound command(s)).
using System;

namespace strange.extensions.signal.impl
{
    /// <summary>
    /// Unlike StrangeIoC, whose signals also offer AddOnce for listeners that fire once and are
    /// then removed, this stub's signals have only AddListener and RemoveListener.
    /// </summary>
    public abstract class BaseSignal
    {
        internal Action<Type[], object[]> commands;

        protected static D Add<D>(D list, D listener) where D : Delegate
        {
            return list != null && Array.IndexOf(list.GetInvocationList(), listener) >= 0 ? list : (D)Delegate.Combine(list, listener);
        }

        protected static D Remove<D>(D list, D listener) where D : Delegate { return (D)Delegate.Remove(list, listener); }
    }

    public class Signal : BaseSignal
    {
        Action listeners;
        public void AddListener(Action listener) { listeners = Add(listeners, listener); }
        public void RemoveListener(Action listener) { listeners = Remove(listeners, listener); }
        public void Dispatch()
        {
            listeners?.Invoke();
            commands?.Invoke(Type.EmptyTypes, Array.Empty<object>());
        }
    }

    public class Signal<T> : BaseSignal
    {
        Action<T> listeners;
        public void AddListener(Action<T> listener) { listeners = Add(listeners, listener); }
        public void RemoveListener(Action<T> listener) { listeners = Remove(listeners, listener); }
        public void Dispatch(T a)
        {
            listeners?.Invoke(a);
            commands?.Invoke(new[] { typeof(T) }, new object[] { a });
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        Action<T, U> listeners;
        public void AddListener(Action<T, U> listener) { listeners = Add(listeners, listener); }
        public void RemoveListener(Action<T, U> listener) { listeners = Remove(listeners, listener); }
        public void Dispatch(T a, U b)
        {
            listeners?.Invoke(a, b);
            commands?.Invoke(new[] { typeof(T), typeof(U) }, new object[] { a, b });
        }
    }

    public class Signal<T, U, V> : BaseSignal
    {
        Action<T, U, V> listeners;
        public void AddListener(Action<T, U, V> listener) { listeners = Add(listeners, listener); }
        public void RemoveListener(Action<T, U, V> listener) { listeners = Remove(listeners, listener); }
        public void Dispatch(T a, U b, V c)
        {
            listeners?.Invoke(a, b, c);
            commands?.Invoke(new[] { typeof(T), typeof(U), typeof(V) }, new object[] { a, b, c });
        }
    }
}
