/*
 * Registers, through the assembly's Dependency attributes, the Android side of two services the
 * shared code resolves: the local database file path and the device identifier, read from the
 * Android id secure setting.
 */
using System;
using System.IO;
using Android.Provider;
using Xamarin.Forms;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;

[assembly: Dependency(typeof(pririto.Droid.DataBaseAccess))]
[assembly: Dependency(typeof(pririto.Droid.AndroidDevice))]

namespace pririto.Droid
{
    /// <summary>
    /// The database file in the app's own data folder.
    /// </summary>
    public class DataBaseAccess : IDataBaseAccess
    {
        public string DatabasePath()
        {
            // Create makes the data folder when it is missing, so the database can be opened
            // there.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "pririto.db");
        }
    }

    /// <summary>
    /// The device's Android id.
    /// </summary>
    public class AndroidDevice : IDevice
    {
        public string GetIdentifier()
        {
            return Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Settings.Secure.AndroidId);
        }
    }
}
