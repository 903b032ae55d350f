/*
 * Wraps a login that is serialized under the key "keyWord" rather than "login".
 */
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Associations.DTO.Tenants
{
    public class CheckUserData
    {
        [JsonProperty(PropertyName = "keyWord")]
        public string Login;

        public CheckUserData(string login)
        {
            this.Login = login;
        }
    }
}
