// Replacement of the Extend package, written for this project: the string helpers the core calls.
namespace Extend
{
    public static class StringEx
    {
        /// <summary>True for null, "" and text of white space only.</summary>
        public static bool IsEmpty(this string value) => string.IsNullOrWhiteSpace(value);

        public static bool IsNotEmpty(this string value) => !value.IsEmpty();

        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);
    }
}
