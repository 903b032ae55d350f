/*
 * Builds the short letters shown for names, index headers and avatars, and masks or capitalizes
 * text. The letter helpers give "#" for text that starts with something other than a letter, and
 * each treats null or empty input its own way.
 */
using System;
using System.Linq;
using System.Xml.Linq;
namespace VALBETRA.Core.Common.Extensions
{
    /// <summary>
    /// String extensions.
    /// </summary>
    public static class StringExtensions
    {
        #region -- Constants --

        private static readonly string EmptyHeader = "#";
        private static readonly char EmptyCharHeader = '#';

        #endregion

        #region -- Public methods --

        /// <summary>
        /// The first character is upper-cased with the current culture and not checked for being a
        /// letter, so "7up" gives "7"; null or empty gives "#".
        /// </summary>
        public static string GetFirstLetter(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return EmptyHeader;
            }

            return value.Substring(0, 1).ToUpper();
        }

        /// <summary>
        /// Get short two-digit name. Typically first letter of first word, first letter of second word
        /// Or if only one word first letter
        /// </summary>
        /// <param name="value">Any string value</param>
        /// <returns>Return short two-digit name</returns>
        public static string GetAbbreviature(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // A leading digit, space or symbol gives "#".
            if (!char.IsLetter(value.Substring(0, 1).ToUpper()[0]))
            {
                return EmptyHeader;
            }

            if (!value.Contains(" "))
            {
                return value.GetFirstLetter();
            }
            else
            {
                // Only the first two words count, and each first loses surrounding brackets,
                // quotes, dashes, asterisks and dots: "Anna Maria Lee" gives "AM", "Flat 12" gives
                // "F1", and "Ab (" gives "A#" because the second part trims to empty.
                return string.Join("", value.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries)
                                            .Select(x => x.Trim(new char[] { '(', ')', '"', '-', '*', '.' }).GetFirstLetter()));
            }
        }

        /// <summary>
        /// Get first letter if first symbol not digit
        /// </summary>
        /// <param name="name">name</param>
        public static string GetLetter(this string name)
        {
            // Unlike GetFirstLetter, empty input gives an empty string here rather than "#".
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            if (!char.IsLetter(name.Substring(0, 1).ToUpper()[0]))
            {
                return EmptyHeader;
            }

            return name.Substring(0, 1).ToUpper();
        }

        /// <summary>
        /// Get first letter if first symbol not digit
        /// </summary>
        /// <param name="name">name</param>
        public static char GetCharLetter(this string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                // Empty input gives a space, and a non-letter start gives '#'.
                return ' ';
            }

            if (!char.IsLetter(name.Substring(0, 1).ToUpper()[0]))
            {
                return EmptyCharHeader;
            }

            return name.Substring(0, 1).ToUpper()[0];
        }

        public static string FormatWithMask(this string input, string mask)
        {
            if (String.IsNullOrEmpty(input))
            {
                return input;
            }

            string result = string.Empty;
            int pos = 0;
            foreach (var s in mask)
            {
                // Each X takes the next input character and every other mask character is copied
                // as is, even after input runs out: "0501234567" with "(XXX) XXX-XX-XX" gives
                // "(050) 123-45-67", "123" with "XX-XX" gives "12-3", and input beyond the X count
                // is dropped.
                if (s == 'X')
                {
                    if (pos < input.Length)
                    {
                        result += input[pos];
                        pos++;
                    }
                }
                else
                {
                    result += s;
                }
            }

            return result;
        }

        public static string CapitalizeFirstLetter(this string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return input;
            }

            // A single character is upper-cased invariantly, longer text by the current culture,
            // so "january" becomes "January".
            if (input.Length == 1)
            {
                return input.ToUpperInvariant();
            }

            return char.ToUpper(input[0]) + input.Substring(1);
        }

        #endregion
    }
}
