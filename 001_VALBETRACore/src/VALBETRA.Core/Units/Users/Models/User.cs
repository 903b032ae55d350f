namespace VALBETRA.Core.Units.Users.Models
{
    /// <summary>
    /// Модель пользователя
    /// </summary>
    public class User
    {
        /// <summary>
        /// UserMapper.ToEntity keeps only the id, the names, the avatar, the paternal name and
        /// UpdateTime. The remaining fields are not stored in UserEntity.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }

        /// <summary>
        /// Nullable, so a missing or null birthday stays null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "birthday")]
        public System.DateTime? Birthday { get; set; }

        /// <summary>
        /// A non-nullable enum, so an absent key leaves the default value 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "gender")]
        public ProfileInformation.Enums.Gender Gender { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "avatarLink")]
        public string AvatarLink { get; set; }

        /// <summary>
        /// The JSON key here is paternalName, while UserName uses parentalName for the same value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "paternalName")]
        public string PaternalName { get; set; }

        /// <summary>
        /// Нужна для выбора пользователя - при добавлении родственника и подачи заявок
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "login")]
        public string Login { get; set; }

        /// <summary>
        /// Нужна для выбора пользователя - при добавлении родственника и подачи заявок
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "status")]
        public Authorization.Enums.RegistrationStatus RegistrationStatus { get; set; }

        /// <summary>
        /// Нужна для выбора пользователя - при добавлении родственника и подачи заявок
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "statusInApartment")]
        public Associations.Enums.ApartmentStatus StatusInApartment { get; set; }

        //Время сервера последнего обновления пользователя
        [Newtonsoft.Json.JsonProperty(PropertyName = "updateTime")]
        public long UpdateTime { get; set; }

        /// <summary>
        /// Доп инфа для первой строки данного пользователя
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "line2")]
        public string Line2 { get; set; }
    }
}
