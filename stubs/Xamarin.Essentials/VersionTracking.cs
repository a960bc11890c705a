// Stand-in for Xamarin.Essentials (its netstandard assembly only throws off a device): only the members pririto calls.
namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        private static string _trackedVersion;

        /// <summary>
        /// Records the version the application is running as the current one.
        /// </summary>
        public static void Track()
        {
            _trackedVersion = AppInfo.VersionString;
        }

        public static string CurrentVersion => _trackedVersion ?? AppInfo.VersionString;
    }
}
