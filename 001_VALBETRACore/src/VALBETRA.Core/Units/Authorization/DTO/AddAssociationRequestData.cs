/*
 * Carries an address and a contacts string as a request body, which Newtonsoft.Json writes under
 * the keys "address" and "contacts" instead of the property names.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Authorization.DTO
{
    public class AddAssociationRequestData
    {
        [JsonProperty(PropertyName = "address")]
        public string AddressText
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "contacts")]
        public string ContactsText
        {
            get;
            set;
        }

        /// <summary>
        /// Stores both values exactly as given, with no null checks.
        /// </summary>
        public AddAssociationRequestData(string addressText, string contactsText)
        {
            AddressText = addressText;
            ContactsText = contactsText;
        }
    }
}
