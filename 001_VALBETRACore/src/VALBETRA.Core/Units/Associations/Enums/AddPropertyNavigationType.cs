namespace VALBETRA.Core.Units.Associations.Enums
{
    /// <summary>
    /// Where the add-an-address flow was opened from: it decides where the flow ends.
    /// </summary>
    public enum AddPropertyNavigationType
    {
        None,
        FromStart,
        System,
        BeforeLogin,
        Authorization,
        DynamicLink,
        MyProperty,
        Add
    }
}
