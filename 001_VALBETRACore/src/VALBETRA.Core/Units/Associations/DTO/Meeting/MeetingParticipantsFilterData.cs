/*
 * Collects optional criteria for narrowing a meeting's participant list and reports whether any of
 * them is set. Every criterion except the free-text Query is nullable or a string, so "not chosen"
 * is a null or empty value. FilterEnabled reads these same fields, so a new criterion has to be
 * added to its check as well or it will never switch filtering on.
 */
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Meeting
{
    public class MeetingParticipantsFilterData
    {
        [JsonProperty("query")]
        public string Query { get; set; }
        [JsonProperty("buildingId")]
        public string BuildingId { get; set; }
        [JsonProperty("sectionId")]
        public string SectionId { get; set; }
        [JsonProperty("garageRowId")]
        public string GarageRowId { get; set; }
        [JsonProperty("floor")]
        public int? Floor { get; set; }
        [JsonProperty("type")]
        public ApartmentType? Type { get; set; }
        [JsonProperty("status")]
        public ParticipantStatus? Status { get; set; }
        [JsonProperty("offline")]
        public bool? Offline { get; set; }
        [JsonProperty("invitationSigned")]
        public bool? InvitationSigned { get; set; }
        [JsonProperty("votingListSigned")]
        public bool? VotingListSigned { get; set; }

        /// <summary>
        /// True as soon as any criterion other than Query is set. An empty string counts as unset
        /// for the three id fields, so a BuildingId of "" alone gives false. A non-empty Query with
        /// nothing else set also gives false, while Floor = 0 gives true because only HasValue is
        /// tested.
        /// </summary>
        public bool FilterEnabled
        {
            get
            {
                if (string.IsNullOrEmpty(BuildingId)
                    && string.IsNullOrEmpty(SectionId)
                    && string.IsNullOrEmpty(GarageRowId)
                    && !Floor.HasValue
                    && !Type.HasValue
                    && !Status.HasValue
                    && !Offline.HasValue
                    && !InvitationSigned.HasValue
                    && !VotingListSigned.HasValue)
                    return false;

                return true;
            }
        }
    }
}
