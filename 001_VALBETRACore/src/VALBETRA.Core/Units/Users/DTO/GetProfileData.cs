/*
 * Request body for a profile lookup. The constructor fills three public fields that
 * Newtonsoft.Json writes as userId, buildingId and associationId; the last two may be null.
 */
namespace VALBETRA.Core.Units.Users.DTO
{
    /// <summary>
    /// Запрос на сервер о том что нужно получить профиль пользователя
    /// </summary>
    public class GetProfileData
    {
        /// <summary>
        /// Arguments are in the order userId, associationId, buildingId, which differs from the
        /// field order below.
        /// </summary>
        public GetProfileData(string userId, string? associationId, string? buildingId)
        {
            UserId = userId;
            BuildingId = buildingId;
            AssociationId = associationId;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "userId")]
        public string UserId;

        [Newtonsoft.Json.JsonProperty(PropertyName = "buildingId")]
        public string? BuildingId;

        [Newtonsoft.Json.JsonProperty(PropertyName = "associationId")]
        public string? AssociationId;
    }
}
