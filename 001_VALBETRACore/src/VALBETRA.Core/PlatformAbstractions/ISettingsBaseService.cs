using System.Runtime.CompilerServices;

namespace VALBETRA.Core.PlatformAbstractions
{
    /// <summary>
    /// Typed settings kept by key; the key defaults to the calling member's name.
    /// </summary>
    public interface ISettingsBaseService
    {
        void Set<T>(T value, [CallerMemberName] string key = "");

        T Get<T>(T defaultValue = default, [CallerMemberName] string key = "");

        /// <summary>
        /// Moves the settings kept before the database into its Settings table.
        /// </summary>
        void MigrateSettingsToDatabase();
    }
}
