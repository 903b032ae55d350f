/*
 * A nullable double is empty when it is null or zero, and a string is empty when it is null or has
 * no characters.
 */
namespace VALBETRA.Core.Common.Extensions
{
    public static class EmptyExtensions
    {
        public static bool Empty(this double? value)
        {
            return !value.HasValue || value == 0;
        }
        
        public static bool Empty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
