using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.Models
{
    /// <summary>
    /// Country that a phone number can be registered in: its phone code, flag, masks and number lengths
    /// </summary>
    public class CountryInfo
    {
        private int _phoneNumberMinLength;
        private int _phoneNumberMaxLength;

        /// <summary>
        /// Phone code with the plus sign, e.g. +380
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("nameLocalized")]
        public string NameLocalized { get; set; }

        [JsonProperty("flagLink")]
        public string FlagLink { get; set; }

        [JsonProperty("phonePlaceholder")]
        public string PhonePlaceholder { get; set; }

        /// <summary>
        /// Length of the full number, phone code included
        /// </summary>
        [JsonProperty("phoneNumberLength")]
        public int PhoneNumberLength { get; set; }

        [JsonProperty("androidNumberMask")]
        public string AndroidNumberMask { get; set; }

        [JsonProperty("iosNumberMask")]
        public string IosNumberMask { get; set; }

        /// <summary>
        /// Shortest full number, phone code included; the fixed length when the country gives none
        /// </summary>
        [JsonProperty("phoneNumberMinLength")]
        public int PhoneNumberMinLength
        {
            get => _phoneNumberMinLength > 0 ? _phoneNumberMinLength : PhoneNumberLength;
            set => _phoneNumberMinLength = value;
        }

        /// <summary>
        /// Longest full number, phone code included; the fixed length when the country gives none
        /// </summary>
        [JsonProperty("phoneNumberMaxLength")]
        public int PhoneNumberMaxLength
        {
            get => _phoneNumberMaxLength > 0 ? _phoneNumberMaxLength : PhoneNumberLength;
            set => _phoneNumberMaxLength = value;
        }
    }
}
