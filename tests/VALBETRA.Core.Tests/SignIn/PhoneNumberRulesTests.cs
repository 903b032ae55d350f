/*
 * Checks the phone number rule against two country shapes, one fixed total length and one range of
 * lengths; an empty number fails.
 */
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Authorization.Models;
using Xunit;

namespace VALBETRA.Core.Tests.SignIn
{
    public class PhoneNumberRulesTests
    {
        private static readonly CountryInfo Ukraine = new CountryInfo { Code = "+380", PhoneNumberLength = 13 };
        private static readonly CountryInfo Germany = new CountryInfo { Code = "+49", PhoneNumberMinLength = 12, PhoneNumberMaxLength = 14 };

        [Fact]
        public void A_number_is_valid_when_the_code_and_its_digits_fit_the_lengths_of_the_country()
        {
            // As asserted, the total counts the code with its plus sign and only the digits typed:
            // 4 + 9 = 13 passes, 4 + 10 = 14 fails.
            Assert.True("(50) 123-45-67".IsValidAuthorizationPhoneNumber(Ukraine));
            Assert.False("50 123 45 678".IsValidAuthorizationPhoneNumber(Ukraine));

            // 3 + 9 = 12 and 3 + 11 = 14 fall inside 12 to 14; 11 and 15 fall outside.
            Assert.True("151 234567".IsValidAuthorizationPhoneNumber(Germany));
            Assert.True("1512 3456789".IsValidAuthorizationPhoneNumber(Germany));
            Assert.False("15 234567".IsValidAuthorizationPhoneNumber(Germany));
            Assert.False("1512 34567890".IsValidAuthorizationPhoneNumber(Germany));

            Assert.False(string.Empty.IsValidAuthorizationPhoneNumber(Ukraine));
        }
    }
}
