using System.Linq;
using VALBETRA.Core.Units.Authorization.Models;

namespace VALBETRA.Core.Common.Extensions
{
    /// <summary>
    /// Phone number extensions.
    /// </summary>
    public static class PhoneNumberExtensions
    {
        #region -- Public methods --

        /// <summary>
        /// Checks phone number for correct format and length
        /// </summary>
        /// <param name="phoneNumber">Phone number</param>
        /// <param name="countryInfo">Country info with phone code length</param>
        /// <returns>
        /// True if the length of the phone code and the digits of the number is within the country's limits
        /// </returns>
        public static bool IsValidAuthorizationPhoneNumber(this string phoneNumber, CountryInfo countryInfo)
        {
            // An empty number or a missing country fails validation rather than throwing.
            if (string.IsNullOrEmpty(phoneNumber) || countryInfo is null)
            {
                return false;
            }

            var formattedPhoneNumber = new string(phoneNumber.ToCharArray().Where(char.IsDigit).ToArray());
            // The length counts every character of the country code plus only the digits of the
            // number. For example, a 3-character code and "12 345-67-89" give 3 + 9 = 12.
            var length = formattedPhoneNumber.Length + countryInfo.Code.Length;

            // Both limits are inclusive.
            return length >= countryInfo.PhoneNumberMinLength && length <= countryInfo.PhoneNumberMaxLength;
        }

        /// <summary>
        /// Full phone number + country phone code
        /// </summary>
        /// <param name="phoneNumber">Phone number without country code</param>
        /// <param name="countryInfo">Country info</param>
        /// <returns>Phone code and phone number</returns>
        public static string FullAuthorizationPhoneNumber(this string phoneNumber, CountryInfo countryInfo)
        {
            // Returns null, not empty, on missing input, so callers must check before using the
            // result.
            if (string.IsNullOrEmpty(phoneNumber) || countryInfo is null)
            {
                return null;
            }

            // The code is prepended exactly as stored. Separators in the number are dropped, so
            // "12 345" becomes the code followed by "12345".
            return countryInfo.Code + new string(phoneNumber.ToCharArray().Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Valid mobile phone number
        /// </summary>
        public static bool IsValidPhoneNumber(this string phoneNumber)
        {
            // The length is of the raw form, so a leading plus counts. A plus with 12 digits
            // passes, and so do 13 digits without a plus. Null gives an empty raw form and fails
            // without throwing.
            if (phoneNumber.RawPhoneNumber().Length == 13)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps only digits, plus a leading '+' when the input starts with one.
        /// </summary>
        public static string RawPhoneNumber(this string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return string.Empty;
            }

            var formattedPhoneNumber = new string(phoneNumber.ToCharArray().Where(char.IsDigit).ToArray());

            // Only the very first character is checked. A plus after a space or in the middle is
            // dropped with the other non-digits.
            if (phoneNumber.StartsWith("+", System.StringComparison.Ordinal))
            {
                return "+" + formattedPhoneNumber;
            }

            return formattedPhoneNumber;
        }

        #endregion
    }
}
