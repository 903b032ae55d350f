/*
 * Reads two request counts, invited and waiting for approval; a missing key leaves its count at
 * zero.
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Tenants
{
    public class NotApprovedUserResponse
    {
        [JsonProperty(PropertyName = "invitedRequestsCount")]
        public int InvitedRequestsCount;
        [JsonProperty(PropertyName = "waitingForApprovalRequestsCount")]
        public int WaitingForApprovalRequestsCount;
    }
}
