/*
 * Compact user record read from JSON into public fields. UserPOCO's ShortUser constructor copies
 * these fields and turns UserLine into Line2, which UserComparer uses before names.
 */
namespace VALBETRA.Core.Units.Users.Models
{
    /// <summary>
    /// Короткая модель пользователя
    /// </summary>
    public class ShortUser
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public string Id;

        [Newtonsoft.Json.JsonProperty(PropertyName = "avatarLink")]
        public string AvatarLink;

        [Newtonsoft.Json.JsonProperty(PropertyName = "firstName")]
        public string FirstName;

        [Newtonsoft.Json.JsonProperty(PropertyName = "lastName")]
        public string LastName;

        [Newtonsoft.Json.JsonProperty(PropertyName = "userLine")]
        public string UserLine;
    }
}
