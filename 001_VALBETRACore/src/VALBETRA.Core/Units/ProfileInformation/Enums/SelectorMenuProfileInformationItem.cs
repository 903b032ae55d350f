namespace VALBETRA.Core.Units.ProfileInformation.Enums
{
    /// <summary>
    /// The actions of the menu of a profile item (a transport).
    /// </summary>
    public enum SelectorMenuProfileInformationItem
    {
        Delete
    }
}
