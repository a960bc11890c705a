// Stand-in for Xamarin.Essentials (its netstandard assembly only throws off a device): only the members pririto calls.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>
        /// Queues the action on the UI thread through the Xamarin.Forms platform.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
        }
    }
}
