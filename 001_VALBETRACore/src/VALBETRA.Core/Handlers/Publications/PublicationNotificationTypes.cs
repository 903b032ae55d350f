/*
 * Names the publication unit's socket notification types as a closed set of instances whose Name
 * is each field's own identifier, covering publications, their variants, answers, views and
 * comments.
 */
namespace VALBETRA.Core.Handlers.Publications
{
    /// <summary>
    ///     The socket notification types of the publications unit, by the name the server sends
    /// </summary>
    public sealed class PublicationNotificationTypes
    {
        /// <summary>
        /// Names come from nameof, so renaming a field changes its Name string as well.
        /// </summary>
        public static readonly PublicationNotificationTypes PublicationStatusChanged = new(nameof(PublicationStatusChanged));
        public static readonly PublicationNotificationTypes PublicationRated = new(nameof(PublicationRated));
        public static readonly PublicationNotificationTypes PublicationAdded = new(nameof(PublicationAdded));
        public static readonly PublicationNotificationTypes PublicationEdited = new(nameof(PublicationEdited));
        public static readonly PublicationNotificationTypes PublicationVariantAdded = new(nameof(PublicationVariantAdded));
        public static readonly PublicationNotificationTypes PublicationVariantEdited = new(nameof(PublicationVariantEdited));
        public static readonly PublicationNotificationTypes PublicationVariantRemoved = new(nameof(PublicationVariantRemoved));
        public static readonly PublicationNotificationTypes PublicationAnsweredPercentage = new(nameof(PublicationAnsweredPercentage));
        public static readonly PublicationNotificationTypes PublicationViewed = new(nameof(PublicationViewed));
        /// <summary>
        /// The comment types close the list; CommentAdded and CommentRemoved share their names with
        /// CommentAddedHandler and CommentRemovedHandler.
        /// </summary>
        public static readonly PublicationNotificationTypes CommentAdded = new(nameof(CommentAdded));
        public static readonly PublicationNotificationTypes CommentRemoved = new(nameof(CommentRemoved));
        public static readonly PublicationNotificationTypes CommentUpdated = new(nameof(CommentUpdated));

        /// <summary>
        /// Private, so no instance exists beyond the twelve above, and reference comparison between
        /// them holds.
        /// </summary>
        private PublicationNotificationTypes(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
