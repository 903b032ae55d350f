/*
 * Sections of profile information, declared without any JSON converter attribute.
 */
namespace VALBETRA.Core.Units.ProfileInformation.Enums
{
    public enum ProfileInformationType
    {
        Contacts,
        Associations,
        Transport
    }
}
