using System.Collections.Generic;
using VALBETRA.Core.Units.Authorization.Enums;
using VALBETRA.Core.Units.Authorization.Models;

namespace VALBETRA.Core.Units.Authorization.ViewModelParameters
{
    /// <summary>
    /// The checked phone number, handed from the phone number screen to the confirmation screens
    /// </summary>
    public class AuthorizationViewModelParameter
    {
        /// <summary>
        /// Phone number without the country code, as typed
        /// </summary>
        public string PhoneNumber { get; set; }

        public CountryInfo CountryInfo { get; set; }

        /// <summary>
        /// True when the user exists and signs in; false when the confirmation registers a new user
        /// </summary>
        public bool IsAuthorization { get; set; }

        public List<ConfirmationType> AvailableConfirmationTypes { get; set; }

        /// <summary>
        /// Seconds before another confirmation can be requested
        /// </summary>
        public int NextConfirmationAfter { get; set; }
    }
}
