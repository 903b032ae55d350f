/*
 * Enumerates the device platforms Ios and Android, plus Unknown.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum DevicePlatform
    {
        Ios,
        Android,
        Unknown
    }
}
