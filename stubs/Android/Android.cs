// Stand-in for Mono.Android (no Android workload here): only the types and members the head uses.
using System;
using System.IO;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Resource ids are fixed in this stand-in: nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content
{
    public class Context
    {
        public ContentResolver ContentResolver { get; } = new ContentResolver();
    }

    public class ContentResolver
    {
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>
            /// The device's Android id: made once and kept in the device's data folder.
            /// </summary>
            public static string GetString(Content.ContentResolver resolver, string name)
            {
                var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "." + name);
                if (!File.Exists(file))
                    File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.ReadAllText(file);
            }
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public static class Application
    {
        public static Content.Context Context { get; } = new Content.Context();
    }

    /// <summary>
    /// The system calls the Perform methods as the activity is started, paused and resumed.
    /// </summary>
    public class Activity : Content.Context
    {
        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnResume()
        {
        }

        public virtual void OnBackPressed()
        {
        }

        public void PerformCreate(OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        public void PerformPause()
        {
            OnPause();
        }

        public void PerformResume()
        {
            OnResume();
        }
    }
}
