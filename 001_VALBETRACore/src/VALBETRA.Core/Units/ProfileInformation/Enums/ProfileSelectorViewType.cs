/*
 * Selector view kinds on the profile screen, including a MORE entry.
 */
namespace VALBETRA.Core.Units.ProfileInformation.Enums
{
    public enum ProfileSelectorViewType
    {
        CONTACTS,
        TRANSPORT,
        ASSOCIATIONS,
        MORE
    }
}
