/*
 * Three-state selection, including partial; Unselected is zero and the default.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum SelectType
    {
        Unselected,
        Selected,
        PartiallySelected
    }
}
