/*
 * A settings store that keeps nothing: Set discards its value and Get always returns the caller's
 * default, so a read never sees an earlier write.
 */
using VALBETRA.Core.PlatformAbstractions;

namespace VALBETRA.Core.Common.Tests.MockServices
{
    public class MockSettingsBase : ISettingsBaseService
    {
        public void Set<T>(T value, string key = "")
        {
            return;
        }

        public T Get<T>(T defaultValue = default, string key = "")
        {
            return defaultValue;
        }

        public void MigrateSettingsToDatabase()
        {
            return;
        }
    }
}
