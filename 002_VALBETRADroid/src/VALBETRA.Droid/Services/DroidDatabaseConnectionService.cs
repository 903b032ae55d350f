using System.IO;
using Android.App;
using VALBETRA.Core.Units.Database.PlatformInterfaces;

namespace VALBETRA.Droid.Services
{
    /// <summary>
    /// Places the app's database files in the app's own files folder.
    /// </summary>
    public class DroidDatabaseConnectionService : IDatabaseConnectionService
    {
        public string GetConnection(string databaseName)
        {
            return Path.Combine(Application.Context.FilesDir.AbsolutePath, databaseName);
        }
    }
}
