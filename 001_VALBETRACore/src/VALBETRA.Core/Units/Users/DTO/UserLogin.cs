/*
 * JSON model with four string properties, number, code, mask and flag, each bound by its attribute
 * to a lower-case key.
 */
namespace VALBETRA.Core.Units.Users.DTO
{
    public class UserLogin
    {
        [Newtonsoft.Json.JsonProperty("number")]
        public string Number { get; set; }
        [Newtonsoft.Json.JsonProperty("code")]
        public string Code { get; set; }
        [Newtonsoft.Json.JsonProperty("mask")]
        public string Mask { get; set; }
        [Newtonsoft.Json.JsonProperty("flag")]
        public string Flag { get; set; }
    }
}
