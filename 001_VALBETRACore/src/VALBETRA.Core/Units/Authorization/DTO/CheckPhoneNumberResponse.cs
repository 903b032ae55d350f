/*
 * Holds the confirmation types on offer, whether a confirmation was sent, and of which type.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Authorization.Enums;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.DTO
{
    public class CheckPhoneNumberResponse
    {
        [JsonProperty("availableConfirmationTypes")]
        public List<ConfirmationType> AvailableConfirmationTypes;
        [JsonProperty("confirmationSent")] public bool ConfirmationSent;
        [JsonProperty("confirmationType")] public ConfirmationType ConfirmationType;
        /// <summary>
        /// An int read from nextConfirmationAfter; if the key is missing, the field stays 0.
        /// </summary>
        [JsonProperty("nextConfirmationAfter")]
        public int NextConfirmationAfter;
    }
}
