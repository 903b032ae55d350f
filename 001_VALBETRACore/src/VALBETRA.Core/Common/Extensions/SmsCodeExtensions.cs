using System.Linq;

namespace VALBETRA.Core.Common.Extensions
{
    /// <summary>
    /// SMS code extensions.
    /// </summary>
    public static class SmsCodeExtensions
    {
        #region -- Public methods --

        /// <summary>
        /// Validate SMS code
        /// Check letters in string and length
        /// </summary>
        /// <param name="code">SMS code</param>
        /// <returns>True if correct. False if with letters or less than 4 digits</returns>
        public static bool IsSmsCodeValid(this string code)
        {
            // Null or empty input is invalid.
            if (string.IsNullOrEmpty(code))
            {
                return false;
            }

            // Letters and other non-digits are removed rather than rejected. For example, "12a34"
            // still counts four digits and passes.
            var formattedSmsCode = new string(code.ToCharArray().Where(char.IsDigit).ToArray());

            // Four digits is the minimum, and there is no maximum. "123456" passes.
            if (formattedSmsCode.Length < 4)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
