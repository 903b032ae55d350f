/*
 * Vehicle entry of a public user profile, read from the keys brand, brandLogoLink, colorCode,
 * model, number and type. CarFullName has no JSON key of its own; it joins Brand and Model with a
 * space, so Brand "A" and Model "B" give "A B", and a null Model gives "A ".
 */
namespace VALBETRA.Core.Units.Users.DTO
{
    public class UserProfileTransport
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "brand")]
        public string Brand { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "brandLogoLink")]
        public string BrandLogoLink { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "colorCode")]
        public string ColorCode { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "model")]
        public string Model { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "number")]
        public string Number { get; set; }

        /// <summary>
        /// The JSON key type maps to the TransportType enum property.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "type")]
        public ProfileInformation.Enums.TransportType TransportType { get; set; }

        /// <summary>
        /// Получает полное название авто (марка+модель) 
        /// </summary>
        public string CarFullName => Brand + " " + Model;
    }
}
