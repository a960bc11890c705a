// Stand-in for Xamarin.Essentials (its netstandard assembly only throws off a device): only the members pririto calls.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>
        /// As the real one: on the UI thread the action runs at once, elsewhere it is queued on
        /// the UI thread through the Xamarin.Forms platform.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            if (Xamarin.Forms.Device.IsInvokeRequired)
                Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
            else
                action();
        }
    }
}
