/*
 * Lists font styles; an unset value is NORMAL, the zero member.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum FontType
    {
        NORMAL,
        BOLD,
        ITALIC
    }
}
