// Stand-in for Xamarin.Essentials (its netstandard assembly only throws off a device): only the members pririto calls.
using System;
using System.Globalization;
using System.Reflection;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The running application's version, read from the entry assembly (null when there is none).
    /// </summary>
    public static class AppInfo
    {
        /// <summary>
        /// The build number: the Build part of the entry assembly's version.
        /// </summary>
        public static string BuildString => Version?.Build.ToString(CultureInfo.InvariantCulture);

        internal static string VersionString => Version?.ToString();

        private static Version Version => Assembly.GetEntryAssembly()?.GetName().Version;
    }
}
