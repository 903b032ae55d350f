/*
 * Exposes a fixed logging configuration name, always the string "Production".
 */
namespace VALBETRA.Core.Settings
{
    public static class LoggerSettings
    {
        public static string CurrentConfiguration => "Production";
    }
}
