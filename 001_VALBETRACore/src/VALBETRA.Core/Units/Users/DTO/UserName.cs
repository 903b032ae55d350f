namespace VALBETRA.Core.Units.Users.DTO
{
    /// <summary>
    /// сложное имя пользователя, состоящее из Фамилии, имени, отчества и полного имени, короткого имени
    /// </summary>
    public class UserName
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }

        /// <summary>
        /// The JSON key is parentalName, while User uses paternalName for the same value. Keep it
        /// when renaming.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "parentalName")]
        public string PaternalName { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "fullName")]
        public string FullName { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "shortName")]
        public string ShortName { get; set; }
    }
}
