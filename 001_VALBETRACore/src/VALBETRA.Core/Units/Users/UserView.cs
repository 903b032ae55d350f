namespace VALBETRA.Core.Units.Users
{
    /// <summary>
    /// A user as read from the local database for the lists of users
    /// </summary>
    public class UserView
    {
        public string Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PaternalName { get; set; }

        public string AvatarLink { get; set; }

        /// <summary>
        /// Second line under the name (e.g. the apartment), used to sort the list
        /// </summary>
        public string Line2 { get; set; }
    }
}
