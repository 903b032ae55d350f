/*
 * Reason returned alongside the allowed flag when publication creation is checked.
 */
namespace VALBETRA.Core.Units.Publications.Enums
{
    public enum PublicationCreateDisabledReason
    {
        None,
        Group,
        Settings
    }
}
