// Stand-in for Xamarin.Essentials (its netstandard assembly only throws off a device): only the members pririto calls.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>
        /// The device's name: here the host machine's.
        /// </summary>
        public static string Name => Environment.MachineName;
    }
}
