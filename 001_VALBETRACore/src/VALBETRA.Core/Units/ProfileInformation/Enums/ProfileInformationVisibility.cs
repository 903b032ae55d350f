/*
 * Display states for a block of profile information, including loading and load-error states.
 */
namespace VALBETRA.Core.Units.ProfileInformation.Enums
{
    public enum ProfileInformationVisibility
    {
        Visible,
        Empty,
        Hidden,
        ErrorLoading,
        Loading,
    }
}
