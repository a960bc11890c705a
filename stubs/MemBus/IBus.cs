// Stand-in for MemBus (not served by NuGet here): only the members pririto calls.
using System;
using System.Threading.Tasks;

namespace MemBus
{
    /// <summary>
    /// A message bus: each published message goes to the subscribers' Handle methods that take it.
    /// </summary>
    public interface IBus
    {
        /// <summary>
        /// Delivers every later message to the subscriber's public Handle(T) methods whose T the
        /// message's type is assignable to. Disposing the result ends the subscription.
        /// </summary>
        IDisposable Subscribe(object subscriber);

        /// <summary>
        /// Delivers the message to the current subscribers.
        /// </summary>
        Task PublishAsync(object message);
    }
}
