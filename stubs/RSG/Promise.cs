// Stand-in for the RSG C# promise library (not served by NuGet): promises that settle once and run
// their handlers then, or at once when already settled. A rejection skips on to the next Catch.
using System;
using System.Collections.Generic;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved, Action<Exception> onRejected);
        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
        IPromise<C> Then<C>(Func<T, C> onResolved);
    }

    public class Promise<T> : IPromise<T>
    {
        readonly List<Action> handlers = new List<Action>();
        bool settled;
        T value;
        Exception error;

        public void Resolve(T value) => Settle(value, null);
        public void Reject(Exception error) => Settle(default, error);

        void Settle(T value, Exception error)
        {
            // Settling twice throws InvalidOperationException in this stub, where RSG throws its
            // own PromiseStateException.
            if (settled)
                throw new InvalidOperationException("A promise settles only once.");
            (settled, this.value, this.error) = (true, value, error);
            foreach (var handler in handlers)
                handler();
            handlers.Clear();
        }

        // Once settled, onResolved gets the value or onRejected the error (with none, the rejection is
        // handed on); what it returns, or throws, settles the promise returned.
        internal Promise<C> Chain<C>(Func<T, C> onResolved, Func<Exception, C> onRejected)
        {
            var next = new Promise<C>();
            void Run()
            {
                if (error != null && onRejected == null)
                {
                    next.Reject(error);
                    return;
                }
                C result;
                try
                {
                    result = error == null ? onResolved(value) : onRejected(error);
                }
                catch (Exception e)
                {
                    next.Reject(e);
                    return;
                }
                next.Resolve(result);
            }
            if (settled)
                Run();
            else
                handlers.Add(Run);
            return next;
        }

        public IPromise Then(Action<T> onResolved) => new Promise(Chain(v => { onResolved(v); return true; }, null));
        public IPromise<C> Then<C>(Func<T, C> onResolved) => Chain(onResolved, null);
    }

    public class Promise : IPromise
    {
        readonly Promise<bool> inner;

        public Promise() : this(new Promise<bool>()) { }

        internal Promise(Promise<bool> inner) { this.inner = inner; }

        public void Resolve() => inner.Resolve(true);
        public void Reject(Exception error) => inner.Reject(error);

        public IPromise Then(Action onResolved, Action<Exception> onRejected) => new Promise(inner.Chain(
            _ => { onResolved?.Invoke(); return true; },
            onRejected == null ? null : e => { onRejected(e); return true; }));

        public IPromise Catch(Action<Exception> onRejected) => Then(null, onRejected);

        public static IPromise Resolved()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public static IPromise Rejected(Exception error)
        {
            var promise = new Promise();
            promise.Reject(error);
            return promise;
        }
    }
}
