/*
 * Request body holding the ids of the users to fetch. UsersApiService.GetUsers posts it, and the
 * list serializes as the userIds array.
 */
namespace VALBETRA.Core.Units.Users.DTO
{
    /// <summary>
    /// Запрос пользователей с сервера
    /// </summary>
    public class GetUsersData
    {
        public GetUsersData(System.Collections.Generic.List<string> userIds)
        {
            UserIds = userIds;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "userIds")]
        public System.Collections.Generic.List<string> UserIds;
    }
}
