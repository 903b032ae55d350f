/*
 * Lists the socket notification types about the user's apartments as seven fixed instances, each
 * named by nameof after its own field.
 */
namespace VALBETRA.Core.Handlers.User
{
    /// <summary>
    ///     The socket notification types about the user's apartments, by the name the server sends
    /// </summary>
    public sealed class UserNotificationTypes
    {
        /// <summary>
        /// Every name here has a handler class of the same name plus Handler in this namespace, and
        /// all seven reload the apartments alike.
        /// </summary>
        public static readonly UserNotificationTypes ApartmentApplication = new(nameof(ApartmentApplication));
        public static readonly UserNotificationTypes ApartmentAdded = new(nameof(ApartmentAdded));
        public static readonly UserNotificationTypes ApartmentApplicationApprove = new(nameof(ApartmentApplicationApprove));
        public static readonly UserNotificationTypes ApartmentInviteApproved = new(nameof(ApartmentInviteApproved));
        public static readonly UserNotificationTypes ApartmentInviteRejected = new(nameof(ApartmentInviteRejected));
        public static readonly UserNotificationTypes ApartmentInvite = new(nameof(ApartmentInvite));
        public static readonly UserNotificationTypes ApartmentRemoved = new(nameof(ApartmentRemoved));

        /// <summary>
        /// Private, so only these seven instances can exist.
        /// </summary>
        private UserNotificationTypes(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
