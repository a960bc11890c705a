// Stand-in for Acr.UserDialogs (not served by NuGet here): only the members pririto calls.
using System;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        private static IUserDialogs _instance;

        /// <summary>
        /// The platform's dialogs; set by the platform at start.
        /// </summary>
        public static IUserDialogs Instance
        {
            get
            {
                return _instance ?? throw new InvalidOperationException("UserDialogs.Instance has not been set by the platform.");
            }
            set
            {
                _instance = value;
            }
        }
    }
}
