using VALBETRA.Core.Units.ProfileInformation.Models;

namespace VALBETRA.Core.Units.Users.DTO
{
    /// <summary>
    /// Публичный профиль пользователя
    /// </summary>
    public class OpenUserProfile
    {
        /// <summary>
        /// Информация о пользователе
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "about")]
        public string About { get; set; }

        /// <summary>
        /// ссылка на аватарку пользователя, а если ее нет то null
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "avatarLink")]
        public string AvatarLink { get; set; }

        /// <summary>
        /// true;false;
        ///Если true - боковое меню Сообщества скрыто
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "associationsHidden")]
        public bool AssociationsHidden { get; set; }

        /// <summary>
        /// true;false;
        /// Если true - боковое меню Транспорт скрыто
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "transportHidden")]
        public bool TransportHidden { get; set; }

        /// <summary>
        /// true;false;
        /// Если true - боковое меню Контакты скрыто
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "contactsHidden")]
        public bool ContactsHidden { get; set; }

        /// <summary>
        /// Время серверное последней активности пользователя
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lto")]
        public long Lto { get; set; }

        /// <summary>
        /// true;false;
        /// - пользовтель в сети сейчас или нет
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "online")]
        public bool Online { get; set; }

        /// <summary>
        /// Сложное имя пользователя, состоящее из Фамилии, имени, отчества и полного имени
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "name")]
        public UserName UserName { get; set; }

        /// <summary>
        /// If the key is absent from the JSON, this stays null rather than empty. Nothing here ties
        /// it to ContactsHidden.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "contacts")]
        public System.Collections.Generic.List<UserContact> Contacts { get; set; }

        /// <summary>
        /// Read as-is from the response. This type does not filter the list by AssociationsHidden,
        /// so check that flag separately.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "associations")]
        public System.Collections.Generic.List<UserProfileAssociation> Associations { get; set; }

        /// <summary>
        /// Read as-is. TransportHidden is a separate flag and does not empty this list here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "transport")]
        public System.Collections.Generic.List<UserProfileTransport> Transport { get; set; }
    }
}
