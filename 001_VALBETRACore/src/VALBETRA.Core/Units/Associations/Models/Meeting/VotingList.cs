using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Models.Documents;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.Models.Meeting
{
    /// <summary>
    /// A participant's voting list as read from JSON. It holds file ids, signing and answer flags,
    /// a sign status, a saved document and tenant upload information.
    /// </summary>
    public class VotingList
    {
        /// <summary>
        /// FileId and ParticipantFileId come from different keys, "fileId" and "id", and are read
        /// separately.
        /// </summary>
        [JsonProperty("fileId")]
        public string FileId { get; set; }

        [JsonProperty("signed")]
        public bool Signed { get; set; }

        /// <summary>
        /// Signed, SignedOffline and SignAvailable are separate flags; nothing here derives one
        /// from another.
        /// </summary>
        [JsonProperty("signedOffline")]
        public bool SignedOffline { get; set; }

        [JsonProperty("signAvailable")]
        public bool SignAvailable { get; set; }

        [JsonProperty("answersPresent")]
        public bool AnswersPresent { get; set; }

        /// <summary>
        /// The JSON key "organizationFile" fills SavedDocument with a full Document.
        /// </summary>
        [JsonProperty("organizationFile")]
        public Document SavedDocument { get; set; }

        [JsonProperty("id")]
        public string ParticipantFileId { get; set; }

        [JsonProperty("signStatus")]
        public SignStatus SignStatus { get; set; }

        [JsonProperty("checked")]
        public bool Checked { get; set; }

        [JsonProperty("uploadedByTenant")]
        public bool UploadedByTenant { get; set; }
    }
}
