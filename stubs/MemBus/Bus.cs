// Stand-in for MemBus (not served by NuGet here): only the members pririto calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace MemBus
{
    /// <summary>
    /// An in-process bus. Subscriptions are strong references, kept until disposed.
    /// PublishAsync calls the handlers on the publishing thread, in subscription order, so the
    /// messages of one publisher arrive in the order they were published; the returned task ends
    /// when the handlers that return a Task have ended, and is faulted if a handler threw.
    /// </summary>
    public class Bus : IBus
    {
        private readonly object _gate = new object();
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public IDisposable Subscribe(object subscriber)
        {
            if (subscriber == null)
                throw new ArgumentNullException(nameof(subscriber));

            var handlers = subscriber.GetType()
                .GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == "Handle" && !m.IsGenericMethodDefinition && m.GetParameters().Length == 1)
                .ToArray();
            var subscription = new Subscription(this, subscriber, handlers);
            lock (_gate)
            {
                _subscriptions.Add(subscription);
            }
            return subscription;
        }

        public Task PublishAsync(object message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            Subscription[] current;
            lock (_gate)
            {
                current = _subscriptions.ToArray();
            }

            var messageType = message.GetType();
            var pending = new List<Task>();
            foreach (var subscription in current)
            {
                foreach (var handler in subscription.Handlers)
                {
                    if (subscription.IsDisposed)
                        break;
                    if (!handler.GetParameters()[0].ParameterType.IsAssignableFrom(messageType))
                        continue;
                    try
                    {
                        if (handler.Invoke(subscription.Subscriber, new[] { message }) is Task task)
                            pending.Add(task);
                    }
                    catch (TargetInvocationException e)
                    {
                        pending.Add(Task.FromException(e.InnerException ?? e));
                    }
                }
            }
            return pending.Count == 0 ? Task.CompletedTask : Task.WhenAll(pending);
        }

        private void Remove(Subscription subscription)
        {
            lock (_gate)
            {
                _subscriptions.Remove(subscription);
            }
        }

        private sealed class Subscription : IDisposable
        {
            private readonly Bus _bus;
            private volatile bool _disposed;

            public Subscription(Bus bus, object subscriber, MethodInfo[] handlers)
            {
                _bus = bus;
                Subscriber = subscriber;
                Handlers = handlers;
            }

            public object Subscriber { get; }

            public MethodInfo[] Handlers { get; }

            public bool IsDisposed => _disposed;

            public void Dispose()
            {
                _disposed = true;
                _bus.Remove(this);
            }
        }
    }
}
