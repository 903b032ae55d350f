/*
 * The owner share in an apartment: an area figure and a fraction held as two integers.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    public class MeetingParticipantOwner
    {
        [JsonProperty("ownerSize")]
        public float OwnerSize { get; set; }

        /// <summary>
        /// The numerator and denominator are stored separately; nothing here divides them.
        /// </summary>
        [JsonProperty("ownershipPartNumerator")]
        public int OwnershipPartNumerator { get; set; }

        [JsonProperty("ownershipPartDenominator")]
        public int OwnershipPartDenominator { get; set; }
    }
}
