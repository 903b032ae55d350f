/*
 * Formats a phone number for display in international form with libphonenumber, parsing the raw
 * digits with "UA" as the default region. Invalid numbers, parse exceptions and results containing
 * "NA" all return the input unchanged.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using PhoneNumbers;
using System;

namespace VALBETRA.Droid.Extensions
{
    public static class PhoneNumberExtensions
    {
        public static string GetFormattedPhoneNumber(this string phoneNumber)
        {
            try
            {
                PhoneNumberUtil phoneNumberUtil = PhoneNumberUtil.GetInstance();
                PhoneNumber phone = phoneNumberUtil.Parse(phoneNumber.RawPhoneNumber(), "UA");
                if (!phoneNumberUtil.IsValidNumber(phone)) return phoneNumber;
                var result = phoneNumberUtil.Format(phone, PhoneNumberFormat.INTERNATIONAL);
                return result.Contains("NA") ? phoneNumber : result;
            }
            catch (Exception)
            {
                return phoneNumber;
            }
        }
    }
}
